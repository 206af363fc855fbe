using System;
using System.Collections.Generic;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
	/// <summary>
	/// Uplift check at an exit point. The effective stress on top of the aquifer, as a head, is
	/// the critical head difference DeltaPhiCu = EffectiveStress / VolumetricWeightOfWater. It is
	/// set against the head difference PhiExit - HExit over the cover layer:
	/// FoSu = ModelFactorUplift × DeltaPhiCu / (PhiExit - HExit) and
	/// Zu = ModelFactorUplift × DeltaPhiCu - (PhiExit - HExit); a negative Zu means uplift.
	/// HRiver, RExit and PhiPolder describe where PhiExit came from (see PiezoHeadCalculator) and
	/// are carried with the input only.
	/// </summary>
	public class WTIUpliftCalculator
	{
		#region Variables
		private LanguageType language = LanguageType.Dutch;
		private double modelFactorUplift = 1;
		private double volumetricWeightOfWater = 9.81;
		private double deltaPhiCu;
		private double foSu;
		private double zu;
		#endregion

		#region Properties
		/// <summary>
		/// Which language will the messages returned in the exception logging be using?
		/// </summary>
		public LanguageType Language
		{
			get { return language; }
			set { language = value; }
		}
		/// <summary>
		/// Effective stress on top of the aquifer [kN/m²]
		/// </summary>
		public double EffectiveStress { get; set; }
		/// <summary>
		/// Water level at the exit point [m  + NAP]
		/// </summary>
		public double HExit { get; set; }
		/// <summary>
		/// Head in the aquifer at the exit point [m  + NAP]
		/// </summary>
		public double PhiExit { get; set; }
		/// <summary>
		/// River level [m  + NAP]
		/// </summary>
		public double HRiver { get; set; }
		/// <summary>
		/// Damping factor of the head at the exit point [-]
		/// </summary>
		public double RExit { get; set; }
		/// <summary>
		/// Water level at land-side [m  + NAP]
		/// </summary>
		public double PhiPolder { get; set; }
		/// <summary>
		/// Model factor for uplift [-]
		/// </summary>
		public double ModelFactorUplift
		{
			get { return modelFactorUplift; }
			set { modelFactorUplift = value; }
		}
		/// <summary>
		/// Volumetric weight of water [kN/m³]
		/// </summary>
		public double VolumetricWeightOfWater
		{
			get { return volumetricWeightOfWater; }
			set { volumetricWeightOfWater = value; }
		}
		/// <summary>
		/// Critical head difference over the cover layer [m]
		/// </summary>
		public double DeltaPhiCu
		{
			get { return deltaPhiCu; }
			set { }
		}
		/// <summary>
		/// Factor of safety for uplift
		/// </summary>
		public double FoSu
		{
			get { return foSu; }
			set { }
		}
		/// <summary>
		/// Limit state value for uplift
		/// </summary>
		public double Zu
		{
			get { return zu; }
			set { }
		}
		#endregion

		#region Functions
		private string GammaWaterError
		{
			get { return TranslateHelper.Translate(this, "VolumetricWeightWaterZero"); }
		}

		/// <summary>
		/// Performs the uplift calculation at the exit point.
		/// </summary>
		public void Calculate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			try
			{
				if (Math.Abs(VolumetricWeightOfWater) < 1e-8)
				{
					throw new PipingException<WTIUpliftCalculator>(GammaWaterError);
				}

				// Example: stress 29.43 and 9.81 give 3.0; with PhiExit 2.0, HExit 0.0 and model
				// factor 1 that is FoSu 1.5 and Zu 1.0.
				deltaPhiCu = EffectiveStress / VolumetricWeightOfWater;
				double headDifference = PhiExit - HExit;
				zu = ModelFactorUplift * deltaPhiCu - headDifference;

				// As for heave: no or a negative head difference gives a divisor of 0, so the
				// factor becomes Infinity (no uplift) instead of a negative factor.
				double divisor = (Math.Abs(headDifference) < 1e-8) ? 0 : Math.Max(0, headDifference);
				foSu = ModelFactorUplift * deltaPhiCu / divisor;
			}
			finally
			{
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
		}

		/// <summary>
		/// Validates the input of the uplift calculator.
		/// </summary>
		/// <returns>A list of validation errors, empty when none is found.</returns>
		public List<string> Validate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var result = new List<string>();
			try
			{
				if (double.IsNaN(EffectiveStress))
				{
					LogParameterIsNaN(result, "EffectiveStress");
				}

				if (double.IsNaN(HExit))
				{
					LogParameterIsNaN(result, "HExit");
				}

				if (double.IsNaN(PhiExit))
				{
					LogParameterIsNaN(result, "PhiExit");
				}

				if (double.IsNaN(ModelFactorUplift))
				{
					LogParameterIsNaN(result, "ModelFactorUplift");
				}

				if (double.IsNaN(VolumetricWeightOfWater))
				{
					LogParameterIsNaN(result, "VolumetricWeightOfWater");
				}
				else if (Math.Abs(VolumetricWeightOfWater) < 1e-8)
				{
					result.Add(GammaWaterError);
				}
			}
			finally
			{
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
			return result;
		}

		private void LogParameterIsNaN(IList<string> list, string paramName)
		{
			string msg = string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName);
			list.Add(msg);
		}
		#endregion
	}
}
