using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.WTIPiping
{
	/// <summary>
	/// Finds the exit point. Surface points from the inward dike toe are walked in increasing X,
	/// and the first one whose uplift factor is below the required factor of safety becomes the
	/// exit point.
	/// </summary>
	public class ExitPointDeterminator
	{
		#region Variables

		/// <summary>
		/// Both reduction factors default to 1, so the full head difference reaches the toe and the
		/// exit point until set otherwise.
		/// </summary>
		private double rExit = 1, rToe = 1;
		private readonly List<UpliftLocationAndResult> upliftLocationAndResultList = new List<UpliftLocationAndResult>();
		private double leakageLength;
		private double phiPolder;

		private double phiToe;
		private double upliftFactor;
		private double volumetricWeightOfWater = 9.81;
		private bool isDebugOutputEnabled;
		private LanguageType language = LanguageType.Dutch;
		#endregion

		#region Properties

		/// <summary>
		/// Which language will the messages returned in the exception logging be using?
		/// </summary>
		public LanguageType Language
		{
		  get{ return language; }
		  set{ language = value; }
		}
		/// <summary>
		/// Phreatic level at land side [m  + NAP]
		/// </summary>
		public double PhiPolder
		{
			get { return phiPolder; }
			set { phiPolder = value; }
		}
		/// <summary>
		/// Constant r_toe for the entire dike body
		/// </summary>
		public double RToe
		{
			get { return rToe; }
			set { rToe = value; }
		}
		/// <summary>
		/// High water level at critical river level [m  + NAP]
		/// </summary>
		public double HRiver { get; set; }
		/// <summary>
		/// Length that indicated how fast the phreatic level decreases
		/// </summary>
		public double LeakageLength
		{
			get { return leakageLength; }
			set { leakageLength = value; }
		}
		/// <summary>
		/// Active surface line which defines the surface below the flow line
		/// </summary>
		public PipingSurfaceLine SurfaceLine { get; set; }
		/// <summary>
		/// Definition of all soil layers
		/// </summary>
		public PipingProfile SoilProfile { get; set; }
		/// <summary>
		/// The factor of safety prescribed by the WTI
		/// </summary>
		public double RequiredFactorOfSafety { get; set; }
		/// <summary>
		/// Active exit point, usually located at the surface line or low outwards
		/// </summary>
		public PipingPoint ExitPoint { get; set; }
		/// <summary>
		/// Volumetric weight of water [kN/m³]
		/// </summary>
		public double VolumetricWeightOfWater
		{
			get { return volumetricWeightOfWater; }
			set { volumetricWeightOfWater = value; }
		}
		/// <summary>
		/// Model factor for the uplift mechanism [-]
		/// </summary>
		public double ModelFactorUplift { get; set; }
		/// <summary>
		/// An indicator which tells if the oven dry unit weight should be used
		/// </summary>
		public bool IsUseOvenDryUnitWeight { get; set; }
		/// <summary>
		/// Minimum thickness of the heavy (clay) layer
		/// </summary>
		public double MinimumThicknessCoverLayer { get; set; }
		/// <summary>
		/// Gets or sets the exit point factor of safety.
		/// </summary>
		public double RExit
		{
			get { return rExit; }
			set { rExit = value; }
		}
		/// <summary>
		/// The resulting factor of safety
		/// </summary>
		public double UpliftFactor
		{
			get { return upliftFactor; }
			set { upliftFactor = value; }
		}
		/// <summary>
		/// The aquifer layer with the lowest factor of safety
		/// </summary>
		public string LayerWhereUpliftOccuresId { get; set; }
		#endregion
		#region Functions
		/// <summary>
		/// Returns a list of each evaluation x-position and their corresponding results
		/// </summary>
		/// <returns>The list described above</returns>
		public List<UpliftLocationAndResult> GetUpliftLocationAndResultList()
		{
			return upliftLocationAndResultList;
		}

		/// <summary>
		/// Starts the calculation of the lowest factor of safety at the dike, cut the loop if the result is below required
		/// </summary>
		public virtual void Calculate()
		{
				// The language is switched only so translated messages come out in Language. The
				// finally block restores it, even when a calculation throws.
				var previousLanguage = LocalizationManager.CurrentLanguage;
				LocalizationManager.CurrentLanguage = Language;
				var dumper = new XmlDumper(null);
				try
				{
					DumpThis(dumper);
					// Must run before any DeterminePhiAtX call, because that method reads phiToe.
					DeterminePhiToe();
					var relevantPoints = DetermineRelevantSurfacePointList();
					var surfacePoints = relevantPoints as PipingPoint[] ?? relevantPoints.ToArray();
					FillUpliftLocationAndResultList(surfacePoints);

					// Points come in increasing X. The first point that fails both tests wins. If
					// none fails, ExitPoint, UpliftFactor and LayerWhereUpliftOccuresId keep their
					// earlier values.
					foreach (var point in surfacePoints)
					{
						var upliftResult = GetUpliftFactorAtPoint(point);
						if (upliftResult != null)
							if (upliftResult.UpliftFactor < RequiredFactorOfSafety && upliftResult.Zu < 0)
							{
								ExitPoint = point;
								upliftFactor = upliftResult.UpliftFactor;
								LayerWhereUpliftOccuresId = upliftResult.LayerWhereUpliftOccuresId;
								break;
							}
					}
				}
				finally
				{
					DumpThis(dumper);
					LocalizationManager.CurrentLanguage = previousLanguage;
				}
		}

		private void LogParameterIsNaN(IList<string> list, string paramName)
		{
			string msg = string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName);
			list.Add(msg);
		}

		/// <summary>
		/// Checks if the input for the class is valid
		/// </summary>
		/// <returns>A list of strings containing messages if any errors where found</returns>
		public virtual List<string> Validate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var result = new List<string>();
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				if (double.IsNaN(PhiPolder))
				{
					LogParameterIsNaN(result, "PhiPolder");
				}

				if (double.IsNaN(RToe))
				{
					LogParameterIsNaN(result, "RToe");
				}

				if (double.IsNaN(HRiver))
				{
					LogParameterIsNaN(result, "HRiver");
				}

				if (double.IsNaN(LeakageLength))
				{
					LogParameterIsNaN(result, "LeakageLength");
				}

				if (double.IsNaN(RequiredFactorOfSafety))
				{
					LogParameterIsNaN(result, "RequiredFactorOfSafety");
				}

				if (double.IsNaN(VolumetricWeightOfWater))
				{
					LogParameterIsNaN(result, "VolumetricWeightOfWater");
				}

				if (double.IsNaN(ModelFactorUplift))
				{
					LogParameterIsNaN(result, "ModelFactorUplift");
				}

				if (double.IsNaN(MinimumThicknessCoverLayer))
				{
					LogParameterIsNaN(result, "MinimumThicknessCoverLayer");
				}

				if (double.IsNaN(RExit))
				{
					LogParameterIsNaN(result, "RExit");
				}
				if (double.IsNaN(UpliftFactor))
				{
					LogParameterIsNaN(result, "UpliftFactor");
				}

				// The NaN checks above collect every message. From here on, a missing profile or
				// surface line returns at once, because later steps dereference them.
				if (SoilProfile == null)
				{
					result.Add(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
					return result;
				}
				if (SurfaceLine == null)
				{
					result.Add(TranslateHelper.Translate(this, "SurfaceLineNotDefined"));
					return result;
				}
				if (SurfaceLine.Points.Count < 2)
				{
					result.Add(TranslateHelper.Translate(this, "SurfaceLineAtLeastTwoPoints"));
					return result;
				}
				try
				{
					// A surface line error becomes a message so validation can go on.
					SurfaceLine.Validate();
				}
				catch (Exception e)
				{
					result.Add(e.Message);
				}
				var dikeToe = GetLocalDikeToe();
				if (dikeToe == null)
				{
					// Without an inward dike toe, validation evaluates at the first surface line
					// point.
					dikeToe = SurfaceLine.Points[0];
				}
				DeterminePhiToe();
				var phiPoint = DeterminePhiAtX(dikeToe.X);
				string layerWithMinimumSoilweight;
				var upliftCalculator = PrepareUpliftCalculator(dikeToe, phiPoint, out layerWithMinimumSoilweight);
				var upliftValidation = upliftCalculator.Validate();
				result.AddRange(upliftValidation);
				try
				{
					SoilProfile.Validate();
				}
				catch (Exception e)
				{
					result.Add(e.Message);
				}
				double? topAquiferLayer = null;
				// When both aquifers exist, the top aquifer's level overrides the bottom one.
				if (SoilProfile.BottomAquiferLayer != null)
					topAquiferLayer = SoilProfile.BottomAquiferLayer.TopLevel;
				if (SoilProfile.TopAquiferLayer != null)
					topAquiferLayer = SoilProfile.TopAquiferLayer.TopLevel;
				if(!topAquiferLayer.HasValue)
				{
					result.Add(TranslateHelper.Translate(this, "SoilProfileHasNoAquifer"));
					return result;
				}
				var volumicCalculator = PrepareSoilVolumicMassCalculator(dikeToe, topAquiferLayer.Value);
				var volumicValidation = volumicCalculator.Validate();
				result.AddRange(volumicValidation);
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
			return result;
		}

		private void FillUpliftLocationAndResultList(IEnumerable<PipingPoint> relevantSurfacePointsList)
		{
			foreach (var point in relevantSurfacePointsList)
			{
				var upliftResult = GetUpliftFactorAtPoint(point);
				if (upliftResult != null)
					upliftLocationAndResultList.Add(upliftResult);
			}
		}

		private void DeterminePhiToe()
		{
			// Head at the dike toe, a linear blend between polder and river. Example: phiPolder 0,
			// HRiver 5, RToe 0.6 gives 3.
			phiToe = phiPolder + RToe * (HRiver - phiPolder);
		}

		private PipingPoint GetLocalDikeToe()
		{
			return SurfaceLine.GetDikeToeInward();
		}

		private IEnumerable<PipingPoint> DetermineRelevantSurfacePointList()
		{
			var startSurfacePoint = GetLocalDikeToe() ?? SurfaceLine.Points[0];

			// Only points at or landward of the inward dike toe (or of the first surface line
			// point when there is no inward dike toe) are used, sorted by X.
			IEnumerable<PipingPoint> relevantPoints = SurfaceLine.Points.Cast<PipingPoint>().
				Where(point => point.X >= startSurfacePoint.X).OrderBy(point => point.X);
			relevantPoints = GetCheckedSurfaceLine(relevantPoints);
			return relevantPoints;
		}

		/// <summary>
		/// Refines the line so that consecutive points are at most 0.5 m apart. Inserted points lie
		/// on a 0.5 m grid anchored at the first point's X, with Z interpolated linearly. Example:
		/// points at X 0 and 1.2 gain points at 0.5 and 1.0. An empty sequence throws from First().
		/// </summary>
		private IEnumerable<PipingPoint> GetCheckedSurfaceLine(IEnumerable<PipingPoint> originalLine)
		{
			var checkedLine = new List<PipingPoint>();
			if (originalLine == null)
				return checkedLine;
			var pipingPoints = originalLine as PipingPoint[] ?? originalLine.ToArray();
			var x = pipingPoints.First().X;
			foreach (var point in pipingPoints)
			{

				while (point.X > x + 0.5)
				{
					var middlePoint = new PipingPoint(point, PipingCharacteristicPointType.None) { X = x + 0.5 };
					// Skips grid positions that are not past the last added point, so X stays
					// strictly increasing.
					if (middlePoint.X > checkedLine.Last().X)
					{
						middlePoint.Z = checkedLine.Last().Z + (middlePoint.X - checkedLine.Last().X) / (point.X - checkedLine.Last().X) * (point.Z - checkedLine.Last().Z);
						checkedLine.Add(middlePoint);
					}
					x = middlePoint.X;
					
				}
				checkedLine.Add(point);
			}
			return checkedLine;
		}

		private UpliftLocationAndResult GetUpliftFactorAtPoint(PipingPoint point)
		{
			var phi = DeterminePhiAtX(point.X);
			string layerName;
			var upliftCalculator = PrepareUpliftCalculator(point, phi, out layerName);
			upliftCalculator.Calculate();
			var result = new UpliftLocationAndResult(point)
				{
					UpliftFactor = upliftCalculator.FoSu,
					LayerWhereUpliftOccuresId = layerName,
					Zu = upliftCalculator.Zu,
					Phicu = upliftCalculator.DeltaPhiCu + upliftCalculator.HExit,
					Phi = phi
				};
			return result;
		}

		private WTIUpliftCalculator PrepareUpliftCalculator(PipingPoint point, double phi, out string layerName)
		{
			var upliftCalculator = new WTIUpliftCalculator { HExit = DeterminePhreaticLevelAtPoint(point), HRiver = HRiver, RExit = RExit, PhiPolder = PhiPolder, PhiExit = phi, ModelFactorUplift = ModelFactorUplift, VolumetricWeightOfWater = VolumetricWeightOfWater };
			double bottomEffectiveStress = 0;
			layerName = "";
			// Effective stress is taken for each aquifer present. The lower one is used, and the
			// top aquifer wins ties. With no aquifer, the stress is 0 and the layer name is empty.
			if (SoilProfile.BottomAquiferLayer != null)
			{
				bottomEffectiveStress = DetermineEffectiveStressAtPoint(point);
				upliftCalculator.EffectiveStress = bottomEffectiveStress;
				if (SoilProfile.BottomAquiferLayer != null)
					layerName = SoilProfile.BottomAquiferLayer.Name;
			}
			double? topEffectiveStress = null;
			if (SoilProfile.TopAquiferLayer != null)
				topEffectiveStress = DetermineEffectiveStressAtPoint(point);
			if (topEffectiveStress.HasValue)
			{
				if (topEffectiveStress.Value <= bottomEffectiveStress)
				{
					upliftCalculator.EffectiveStress = topEffectiveStress.Value;
					if (SoilProfile.TopAquiferLayer != null)
						layerName = SoilProfile.TopAquiferLayer.Name;
				}
			}
			else
				upliftCalculator.EffectiveStress = bottomEffectiveStress;
			return upliftCalculator;
		}

		private double DetermineEffectiveStressAtPoint(PipingPoint point)
		{
			var effThCalculator = new EffectiveThicknessCalculator
			{
				ExitPointXCoordinate = point.X,
				SoilProfile = SoilProfile,
				SurfaceLine = SurfaceLine,
				PhreaticLevel = DeterminePhreaticLevelAtPoint(point),
				VolumicWeightOfWater = VolumetricWeightOfWater
			};
			effThCalculator.Calculate();
			return effThCalculator.EffectiveStress;
		}

		private SoilVolumicMassCalculator PrepareSoilVolumicMassCalculator(PipingPoint point, double top)
		{
			var volumicCalculator = new SoilVolumicMassCalculator
			{
				SoilProfile = SoilProfile,
				PhreaticLevel = DeterminePhreaticLevelAtPoint(point),
				VolumicWeightOfWater = VolumetricWeightOfWater,
				SurfaceLevel = point.Z,
				TopOfLayerToBeEvaluated = top,
				MinimumThicknessCoverLayer = MinimumThicknessCoverLayer,
				IsUseOvenDryUnitWeight = IsUseOvenDryUnitWeight
			};
			return volumicCalculator;
		}

		private double DeterminePhreaticLevelAtPoint(PipingPoint point)
		{
			// Outside a ditch, the phreatic level is the surface level itself.
			if (!IsPointPartOfDitch(point))
				return point.Z;
			//phi should at least be equal to the surfaceline point level
			return Math.Max(phiPolder, point.Z);
		}

		private bool IsPointPartOfDitch(PipingPoint point)
		{
			// Both ditch bounds are inclusive.
			return SurfaceLine.HasDitch() && SurfaceLine.DitchDikeSide.X <= point.X && SurfaceLine.DitchPolderSide.X >= point.X;
		}

		/// <summary>
		/// Head decays exponentially from phiToe at the toe towards phiPolder landward. Example:
		/// phiPolder 0, phiToe 3, leakage length 100, and X 100 m past the toe give 3·e^-1 ≈ 1.10.
		/// </summary>
		private double DeterminePhiAtX(double x)
		{
			var xC = (GetLocalDikeToe() ?? SurfaceLine.Points[0]).X;

			//no backward erosion, so head equals phiLand
			if (leakageLength <= 0 || double.IsNaN(leakageLength))
			{
				return phiPolder;
			}

			var fraction = Math.Exp((xC - x) / leakageLength);
			if (double.IsNaN(fraction))
			{
				throw new PipingException<ExitPointDeterminator>(TranslateHelper.Translate(this, "NaNResultError"));
			}
			return phiPolder + (phiToe - phiPolder) * fraction;
		}

		protected void DumpThis(XmlDumper dumper)
		{
			if (isDebugOutputEnabled)
			{
				dumper.DumpObject(this);
			}
		}

		public void EnableDebugOutput()
		{
			isDebugOutputEnabled = true;
		}

		/// <summary>
		/// Returns a new instance and leaves this one untouched. Null or empty content returns
		/// null.
		/// </summary>
		public ExitPointDeterminator FillFromDebugFile(string content)
		{
			var deserializer = new XmlDeserializer();
			if (!string.IsNullOrEmpty(content))
			{
				var result = (ExitPointDeterminator) deserializer.XmlDeserializeFromString(content);
				return result;
			}
			return null;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Needs ExitPoint to be set. It is null unless a Calculate call found a failing point or a
		/// caller assigned it.
		/// </summary>
		public string GetMainResult()
		{
			return "ExitPoint.X = " + ExitPoint.X + " ExitPoint.Z = " + ExitPoint.Z;
		}

		#endregion
	}
}
