using System;
using System.Collections.Generic;
namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// This class contains all data needed for describing a slice in stabilityAnalysis.
	/// </summary>
	public class Tslice : IComparable
	{
		private double FAanpasPore;
		private double FArclength;
		/// <summary>
		/// Determines the angle between surface rectangle and Z-axis in right bottomcorner.
		/// Angle in radians.
		/// </summary>
		private double FBottomAngle;
		private double FCohBottom;
		private double FCu;
		private double FCuArea;
		private double FCuAreaMom;
		private double FDilatancy;
		private double FEffectiveStress;
		private double FEndResistanceMoment;
		private double FExternalLoad;
		/// <summary>
		/// Top water level above phreatic lines.
		/// </summary>
		private double FHPoreOnSurface;
		/// <summary>
		/// Determines the delta-force, by an earthquake, in the horizontal direction.
		/// </summary>
		private double FHorizontalQuakeforce;
		/// <summary>
		/// Determines the water pressure, only caused by a water level.
		/// </summary>
		private double FHydrostaticPore;
		/// <summary>
		/// Determines the number of the layer, in which the slice is drawn.
		/// </summary>
		private int FInLayer;
		private TInterfaceCalls FInterfaceCalls;
		/// <summary>
		/// Boolean whether cuArea = True or False.
		/// </summary>
		private bool FIsInActiveArea;
		/// <summary>
		/// Boolean whether IsSelected = True or False.
		/// </summary>
		private bool FIsSelected;
		private double FK0;
		private int[] FLayersAbove;
		private double FLeftForceZ;
		private double FLoadStress;
		private double FNormalStress;
		/// <summary>
		/// Count of the number of slices.
		/// </summary>
		private int FNumber;
		private double FPhiBottom;
		/// <summary>
		/// Determines pore water pressure at a certain height over the pnLine.
		/// </summary>
		private double FPnLinePore;
		/// <summary>
		/// Is PoreStoch - Phreaticline. Influences the resistance.
		/// and the Storeyrule.
		/// </summary>
		private double FPnLinePoreDeltaProb;
		/// <summary>
		/// Determines height of water on the soil surface before normal load will be calculated.
		/// </summary>
		private double FPoreOnSurface;
		private double FPreLoadStress;
		private double FPseudoFactor;
		private double FResultantForce;
		private double FResultantMoment;
		private double FResultantNorm;
		private double FRightforceZ;
		/// <summary>
		/// Shearstress which will be given by the used Standard.
		/// </summary>
		private double FShearStress;
		/// <summary>
		/// Stresspath based on initial PreLoadstress of layer.
		/// </summary>
		private double FSigmaAlfa;
		/// <summary>
		/// Horizontal part of the stress, based on the aceleration factor.
		/// </summary>
		private double FSigmaSoilQuake;
		/// <summary>
		/// If required in addition to quick sand presentation, this stress is relevant.
		/// </summary>
		private double FSigmaWaterQuake;
		/// <summary>
		/// SoilGroupNumber is used in calculation of 1Dpremodel, 2D-preconsolidationmodel and for calculation of
		/// the Fspcu at the right boundary of a slice. (ComputeMechanizedCuSoilSlices).
		/// </summary>
		private int FSoilGroupNumber;
		/// <summary>
		/// Determines in which span of the slope layer -table the slice is positioned.
		/// </summary>
		private int FSpanTabel;
		private TMatStrengthTypeSet FStrengthType;
		private double FTmpSafety;
		private double FTopAngle;
		private double FTotUniformLoadStress;
		/// <summary>
		/// Determines the water pressure, caused by level(s) and phreatic line(s).
		/// </summary>
		private double FTotalPore;
		private double FTotalStress;
		private double FVPoreOnSurface;
		private TVertical FVertical;
		/// <summary>
		/// Determines the total load only by water.
		/// </summary>
		private double FWaterLoadStress;
		private double FWeight;
		private double FWidth;
		/// <summary>
		/// Determines center of slice, between left and right top end.
		/// </summary>
		private double FXMid;
		/// <summary>
		/// Is the angle rotated on the defined Z-axis. Due to RotationOfExcavation.
		/// </summary>
		private double FXMidRotated;
		/// <summary>
		/// Determines topend on right side of a slice.
		/// </summary>
		private double FXRight;
		/// <summary>
		/// Mid of bottom end left and right.
		/// </summary>
		private double FZBottomMid;
		private double FZFrea;
		/// <summary>
		/// Mid of top end left and right.
		/// </summary>
		private double FZTopMid;
		/// <summary>
		/// Center of gravity, determined by weigth and by love.
		/// </summary>
		private double FZwaartepunt;
		/// <summary>
		/// Determines topend on left side of a slice.
		/// ^
		/// Z| TopLeft,  TopRight
		/// |
		/// |(Xleft,Zleft)(xright,zRight) BottomLeft, BottomRight
		/// L_________________________>
		/// X
		/// </summary>
		private double FxLeft;
		private double FzBottomLeft;
		private double FzBottomRight;
		private double FzTopLeft;
		private double FzTopRight;
		/// <summary>
		/// Used in 1D-preconsolidation models (Nieuwlaag) to interpolate between the Cu and PC value in the slice at he bottom at
		/// some interpolation ratio.
		/// </summary>
		private double FInterpolationFactorCu = 1;
		private bool FIsActive = true;
		private double FLeftForce = double.NaN;
		/// <summary>
		/// Shows the angle of the interslice forces on the left sight by the bottom of a slice.
		/// </summary>
		private double FLeftForceAngle = double.NaN;
		/// <summary>
		/// Supports external loads.
		/// </summary>
		private List<TLineLoad> FLineLoad = new List<TLineLoad>();
		private double FResultantAngle = double.NaN;
		private double FRightForce = double.NaN;
		/// <summary>
		/// Shows the angle of the interslice forces on the right sight by the bottom of a slice.
		/// </summary>
		private double FRightForceAngle = double.NaN;
		private int FSoilNumber = -1;
		/// <summary>
		/// Supports external loads.
		/// </summary>
		private List<TUniformLoad> FUniformLoad = new List<TUniformLoad>();
		/// <summary>
		/// Constructor with none parameters.
		/// </summary>
		public Tslice()
		{
		}
		/// <summary>
		/// Constructor that copies the data of another slice.
		/// </summary>
		public Tslice(Tslice aSlice)
		{
			this.CopySliceData(aSlice);
			this.CreateGeometryItems();
		}
		/// <summary>
		/// Presentation of a slice.
		/// ____________________
		/// |                  |
		/// |   xLeft,zTopLeft FTopRight
		/// |     SliceNumber  |
		/// | zBottomLeft  zBottomRight
		/// --------x----------
		/// </summary>
		public int Number
		{
			get
			{
				return this.FNumber;
			}
			set
			{
				this.FNumber = value;
			}
		}
		/// <summary>
		/// Right line end of a slice.
		/// </summary>
		public double xRight
		{
			get
			{
				return this.FXRight;
			}
			set
			{
				this.FXRight = value;
			}
		}
		/// <summary>
		/// Left line end of a slice.
		/// </summary>
		public double xLeft
		{
			get
			{
				return this.FxLeft;
			}
			set
			{
				this.FxLeft = value;
			}
		}
		/// <summary>
		/// Bottom line end of a slice on the right side.
		/// </summary>
		public double ZBottomRight
		{
			get
			{
				return this.FzBottomRight;
			}
			set
			{
				this.FzBottomRight = value;
			}
		}
		/// <summary>
		/// Bottom line end of a slice on the left side.
		/// </summary>
		public double ZBottomLeft
		{
			get
			{
				return this.FzBottomLeft;
			}
			set
			{
				this.FzBottomLeft = value;
			}
		}
		/// <summary>
		/// Top line end of a slice on the right side.
		/// </summary>
		public double ZTopRight
		{
			get
			{
				return this.FzTopRight;
			}
			set
			{
				this.FzTopRight = value;
			}
		}
		/// <summary>
		/// Top line end of a slice on the left side.
		/// </summary>
		public double ZTopLeft
		{
			get
			{
				return this.FzTopLeft;
			}
			set
			{
				this.FzTopLeft = value;
			}
		}
		/// <summary>
		/// Mid of top and bottomlines.
		/// </summary>
		public double XMid
		{
			get
			{
				return this.FXMid;
			}
			set
			{
				this.FXMid = value;
			}
		}
		/// <summary>
		/// Mid of bottomline.
		/// </summary>
		public double ZBottomMid
		{
			get
			{
				return this.FZBottomMid;
			}
			set
			{
				this.FZBottomMid = value;
			}
		}
		/// <summary>
		/// Mid of topline.
		/// </summary>
		public double ZTopMid
		{
			get
			{
				return this.FZTopMid;
			}
			set
			{
				this.FZTopMid = value;
			}
		}
		/// <summary>
		/// Length from left line end to right line end.
		/// </summary>
		public double Width
		{
			get
			{
				return this.FWidth;
			}
			set
			{
				this.FWidth = value;
			}
		}
		/// <summary>
		/// Determines the angle between surface rectangle and Z-axis in right bottomcorner.
		/// </summary>
		public double BottomAngle
		{
			get
			{
				return this.FBottomAngle;
			}
			set
			{
				this.FBottomAngle = value;
			}
		}
		/// <summary>
		/// Determines the angle between surface rectangle and Z-axis in right topcorner.
		/// </summary>
		public double TopAngle
		{
			get
			{
				return this.FTopAngle;
			}
			set
			{
				this.FTopAngle = value;
			}
		}
		/// <summary>
		/// Determines the lenght of the arc from left to right bottomend.
		/// </summary>
		public double ArcLength
		{
			get
			{
				return this.FArclength;
			}
			set
			{
				this.FArclength = value;
			}
		}
		/// <summary>
		/// Cohesion from bottomline of slice.
		/// </summary>
		public double CohBottom
		{
			get
			{
				return this.FCohBottom;
			}
			set
			{
				this.FCohBottom = value;
			}
		}
		/// <summary>
		/// Phi from bottomline of slice.
		/// </summary>
		public double PhiBottom
		{
			get
			{
				return this.FPhiBottom;
			}
			set
			{
				this.FPhiBottom = value;
			}
		}
		/// <summary>
		/// Determines the dilatancy from bottomline of slice.
		/// </summary>
		public double Dilatancy
		{
			get
			{
				return this.FDilatancy;
			}
			set
			{
				this.FDilatancy = value;
			}
		}
		/// <summary>
		/// Determines height of water on the soil surface before normal load will be calculated.
		/// </summary>
		public double PoreOnSurface
		{
			get
			{
				return this.FPoreOnSurface;
			}
			set
			{
				this.FPoreOnSurface = value;
			}
		}
		public double ZFrea
		{
			get
			{
				return this.FZFrea;
			}
			set
			{
				this.FZFrea = value;
			}
		}
		/// <summary>
		/// Top water level above phreatic lines.
		/// </summary>
		public double HPoreOnSurface
		{
			get
			{
				return this.FHPoreOnSurface;
			}
			set
			{
				this.FHPoreOnSurface = value;
			}
		}
		/// <summary>
		/// Top water level above phreatic lines.
		/// for special loadingtypes, may be used.
		/// </summary>
		public double VPoreOnSurface
		{
			get
			{
				return this.FVPoreOnSurface;
			}
			set
			{
				this.FVPoreOnSurface = value;
			}
		}
		/// <summary>
		/// Calculated weight of slice.
		/// </summary>
		public double Weight
		{
			get
			{
				return this.FWeight;
			}
			set
			{
				this.FWeight = value;
			}
		}
		/// <summary>
		/// Added weight of additional soil or material.
		/// </summary>
		public double ExternalLoad
		{
			get
			{
				return this.FExternalLoad;
			}
			set
			{
				this.FExternalLoad = value;
			}
		}
		/// <summary>
		/// Weigth of slice + weight of additional soil and material.
		/// </summary>
		public double TotalStress
		{
			get
			{
				return this.FTotalStress;
			}
			set
			{
				this.FTotalStress = value;
			}
		}
		/// <summary>
		/// Totalstress minus totalpore.
		/// </summary>
		public double EffectiveStress
		{
			get
			{
				return this.FEffectiveStress;
			}
			set
			{
				this.FEffectiveStress = value;
			}
		}
		/// <summary>
		/// Determines the water pressure, only caused by a water level.
		/// </summary>
		public double HydrostaticPore
		{
			get
			{
				return this.FHydrostaticPore;
			}
			set
			{
				this.FHydrostaticPore = value;
			}
		}
		/// <summary>
		/// Excessporepressure in bottomline.
		/// </summary>
		public double ExcessPore
		{
			get
			{
				return this.GetExcessPore();
			}
		}
		/// <summary>
		/// Excessporepressure in bottomline on the A-line.
		/// </summary>
		public double AanpasPore
		{
			get
			{
				return this.FAanpasPore;
			}
			set
			{
				this.FAanpasPore = value;
			}
		}
		/// <summary>
		/// Determines pore water pressure at a certain height over the pnLine.
		/// </summary>
		public double PnLinePore
		{
			get
			{
				return this.FPnLinePore;
			}
			set
			{
				this.FPnLinePore = value;
			}
		}
		public double PnLinePoreDeltaProb
		{
			get
			{
				return this.FPnLinePoreDeltaProb;
			}
			set
			{
				this.FPnLinePoreDeltaProb = value;
			}
		}
		/// <summary>
		/// If required in addition to quick sand presentation, this stress is relevant.
		/// </summary>
		public double SigmaWaterQuake
		{
			get
			{
				return this.FSigmaWaterQuake;
			}
			set
			{
				this.FSigmaWaterQuake = value;
			}
		}
		/// <summary>
		/// Horizontal part of the stress, based on the aceleration factor.
		/// </summary>
		public double SigmaSoilQuake
		{
			get
			{
				return this.FSigmaSoilQuake;
			}
			set
			{
				this.FSigmaSoilQuake = value;
			}
		}
		/// <summary>
		/// Determines the delta-force, by an earthquake, in the horizontal direction.
		/// </summary>
		public double HorizontalQuakeforce
		{
			get
			{
				return this.FHorizontalQuakeforce;
			}
			set
			{
				this.FHorizontalQuakeforce = value;
			}
		}
		/// <summary>
		/// Determines the total load only by water.
		/// this is the sum of HydrololicStress and HorizontalWaterStress.
		/// </summary>
		public double WaterLoadStress
		{
			get
			{
				return this.FWaterLoadStress;
			}
			set
			{
				this.FWaterLoadStress = value;
			}
		}
		/// <summary>
		/// Excessporepressure on the A-line +WaterLoadStress.
		/// </summary>
		public double TotAanpasPore
		{
			get
			{
				return this.GetTotAanpasPore();
			}
		}
		/// <summary>
		/// UniformLoadStress. Needed for local uniformload over a angle is created a new datastructure.
		/// </summary>
		public double TotUniformLoadStress
		{
			get
			{
				return this.FTotUniformLoadStress;
			}
			set
			{
				this.FTotUniformLoadStress = value;
			}
		}
		/// <summary>
		/// Determines the water pressure, caused by level(s) and phreatic line(s).
		/// </summary>
		public double TotalPore
		{
			get
			{
				return this.FTotalPore;
			}
			set
			{
				this.FTotalPore = value;
			}
		}
		/// <summary>
		/// Shearstress which will be given by the used Standard.
		/// </summary>
		public double ShearStress
		{
			get
			{
				return this.FShearStress;
			}
			set
			{
				this.FShearStress = value;
			}
		}
		/// <summary>
		/// Normalstress which will be given by the used Standard.
		/// </summary>
		public double NormalStress
		{
			get
			{
				return this.FNormalStress;
			}
			set
			{
				this.FNormalStress = value;
			}
		}
		/// <summary>
		/// Cu based on strengthType in Mohr coulomb slices.
		/// </summary>
		public double Cu
		{
			get
			{
				return this.FCu;
			}
			set
			{
				this.FCu = value;
			}
		}
		public double K0
		{
			get
			{
				return this.FK0;
			}
			set
			{
				this.FK0 = value;
			}
		}
		/// <summary>
		/// Maximum historical load depth.
		/// </summary>
		public double PreLoadStress
		{
			get
			{
				return this.FPreLoadStress;
			}
			set
			{
				this.FPreLoadStress = value;
			}
		}
		/// <summary>
		/// Stress produced by external loads.
		/// </summary>
		public double LoadStress
		{
			get
			{
				return this.FLoadStress;
			}
			set
			{
				this.FLoadStress = value;
			}
		}
		/// <summary>
		/// Stresspath based on initial PreLoadstress of layer.
		/// </summary>
		public double SigmaAlfa
		{
			get
			{
				return this.FSigmaAlfa;
			}
			set
			{
				this.FSigmaAlfa = value;
			}
		}
		/// <summary>
		/// Center of gravity or gravitional center of mass of a body is the average location of the weight of the body.
		/// </summary>
		public double Zwaartepunt
		{
			get
			{
				return this.FZwaartepunt;
			}
			set
			{
				this.FZwaartepunt = value;
			}
		}
		public double PseudoFactor
		{
			get
			{
				return this.FPseudoFactor;
			}
			set
			{
				this.FPseudoFactor = value;
			}
		}
		/// <summary>
		/// Determines the number of the layer, in which the slice is drawn.
		/// </summary>
		public int InLayer
		{
			get
			{
				return this.FInLayer;
			}
			set
			{
				this.FInLayer = value;
			}
		}
		/// <summary>
		/// Determines in which span of the slope layer -table the slice is positioned.
		/// </summary>
		public int SpanTabel
		{
			get
			{
				return this.FSpanTabel;
			}
			set
			{
				this.FSpanTabel = value;
			}
		}
		public int SoilNumber
		{
			get
			{
				return this.FSoilNumber;
			}
			set
			{
				this.FSoilNumber = value;
			}
		}
		public int[] LayersAbove
		{
			get
			{
				return this.FLayersAbove;
			}
			set
			{
				this.FLayersAbove = value;
			}
		}
		public TMatStrengthTypeSet StrengthType
		{
			get
			{
				return this.FStrengthType;
			}
			set
			{
				this.FStrengthType = value;
			}
		}
		/// <summary>
		/// Needed for consolidation, to determine Undrained ratio.
		/// </summary>
		public double InterpolationFactorCu
		{
			get
			{
				return this.FInterpolationFactorCu;
			}
			set
			{
				this.FInterpolationFactorCu = value;
			}
		}
		/// <summary>
		/// SoilGroupNumber is used in calculation of 1Dpremodel, 2D-preconsolidationmodel and for calculation of
		/// the Fspcu at the right boundary of a slice. (ComputeMechanizedCuSoilSlices).
		/// </summary>
		public int SoilGroupNumber
		{
			get
			{
				return this.FSoilGroupNumber;
			}
			set
			{
				this.FSoilGroupNumber = value;
			}
		}
		public double EndResistanceMoment
		{
			get
			{
				return this.FEndResistanceMoment;
			}
			set
			{
				this.FEndResistanceMoment = value;
			}
		}
		public double LeftForce
		{
			get
			{
				return this.FLeftForce;
			}
			set
			{
				this.FLeftForce = value;
			}
		}
		public double RightForce
		{
			get
			{
				return this.FRightForce;
			}
			set
			{
				this.FRightForce = value;
			}
		}
		public double LeftForceZ
		{
			get
			{
				return this.FLeftForceZ;
			}
			set
			{
				this.FLeftForceZ = value;
			}
		}
		public double RightforceZ
		{
			get
			{
				return this.FRightforceZ;
			}
			set
			{
				this.FRightforceZ = value;
			}
		}
		public double LeftForceAngle
		{
			get
			{
				return this.FLeftForceAngle;
			}
			set
			{
				this.FLeftForceAngle = value;
			}
		}
		public double RightForceAngle
		{
			get
			{
				return this.FRightForceAngle;
			}
			set
			{
				this.FRightForceAngle = value;
			}
		}
		public double ResultantNorm
		{
			get
			{
				return this.FResultantNorm;
			}
			set
			{
				this.FResultantNorm = value;
			}
		}
		public double ResultantForce
		{
			get
			{
				return this.FResultantForce;
			}
			set
			{
				this.FResultantForce = value;
			}
		}
		public double ResultantMoment
		{
			get
			{
				return this.FResultantMoment;
			}
			set
			{
				this.FResultantMoment = value;
			}
		}
		public double ResultantAngle
		{
			get
			{
				return this.FResultantAngle;
			}
			set
			{
				this.FResultantAngle = value;
			}
		}
		/// <summary>
		/// Needed for the Morgenstern-Prise method, Algorithm7.
		/// </summary>
		public double TmpSafety
		{
			get
			{
				return this.FTmpSafety;
			}
			set
			{
				this.FTmpSafety = value;
			}
		}
		/// <summary>
		/// For drawing, boolean whether IsSelected = True or False.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.FIsSelected;
			}
			set
			{
				this.FIsSelected = value;
			}
		}
		public bool IsInActiveArea
		{
			get
			{
				return this.FIsInActiveArea;
			}
			set
			{
				this.FIsInActiveArea = value;
			}
		}
		/// <summary>
		/// Boolean whether phi is coupled with cu. Need to check geometry.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this.FIsActive;
			}
			set
			{
				this.FIsActive = value;
			}
		}
		/// <summary>
		/// Gets/Sets xMid rotated.
		/// </summary>
		public double XMidRotated
		{
			get
			{
				return this.FXMidRotated;
			}
			set
			{
				this.FXMidRotated = value;
			}
		}
		/// <summary>
		/// GGU computes the uplift > 0.
		/// </summary>
		public double UPLift
		{
			get
			{
				return this.GetUpLift();
			}
		}
		public TVertical Vertical
		{
			get
			{
				return this.FVertical;
			}
			set
			{
				this.FVertical = value;
			}
		}
		public double CuArea
		{
			get
			{
				return this.FCuArea;
			}
			set
			{
				this.FCuArea = value;
			}
		}
		public double CuAreaMom
		{
			get
			{
				return this.FCuAreaMom;
			}
			set
			{
				this.FCuAreaMom = value;
			}
		}
		public TInterfaceCalls InterfaceCalls
		{
			get
			{
				return this.FInterfaceCalls;
			}
			set
			{
				this.FInterfaceCalls = value;
			}
		}
		/// <summary>
		/// The list is created with the slice and has no setter, so callers add to it and never
		/// replace it. CopySliceData does not copy it.
		/// </summary>
		public List<TUniformLoad> UniformLoad
		{
			get
			{
				return this.FUniformLoad;
			}
		}
		public List<TLineLoad> LineLoad
		{
			get
			{
				return this.FLineLoad;
			}
		}
		/// <summary>
		/// Copies scalar state from aSlice. LayersAbove is shared by reference, so changing its
		/// elements affects both slices. Load lists, Vertical, InterfaceCalls, IsSelected and the
		/// resultant values are not copied. A null source resets the fields through InitSliceData.
		/// </summary>
		public void CopySliceData(Tslice aSlice)
		{
			if (aSlice != null)
			{
				this.FNumber = aSlice.Number;
				this.FXRight = aSlice.xRight;
				this.FxLeft = aSlice.xLeft;
				this.FzBottomRight = aSlice.ZBottomRight;
				this.FzBottomLeft = aSlice.ZBottomLeft;
				this.FzTopRight = aSlice.ZTopRight;
				this.FzTopLeft = aSlice.ZTopLeft;
				this.FPhiBottom = aSlice.PhiBottom;
				this.FDilatancy = aSlice.Dilatancy;
				this.FCohBottom = aSlice.CohBottom;
				this.FPoreOnSurface = aSlice.PoreOnSurface;
				this.FHPoreOnSurface = aSlice.HPoreOnSurface;
				this.FVPoreOnSurface = aSlice.VPoreOnSurface;
				this.FWeight = aSlice.Weight;
				this.FExternalLoad = aSlice.ExternalLoad;
				this.FTotalStress = aSlice.TotalStress;
				this.FEffectiveStress = aSlice.EffectiveStress;
				this.FPreLoadStress = aSlice.PreLoadStress;
				this.FZFrea = aSlice.ZFrea;
				this.FHydrostaticPore = aSlice.HydrostaticPore;
				this.FTotalPore = aSlice.TotalPore;
				this.FPnLinePoreDeltaProb = aSlice.PnLinePoreDeltaProb;
				this.FAanpasPore = aSlice.AanpasPore;
				this.FPnLinePore = aSlice.PnLinePore;
				this.FSigmaWaterQuake = aSlice.SigmaWaterQuake;
				this.FSigmaSoilQuake = aSlice.SigmaSoilQuake;
				this.FHorizontalQuakeforce = aSlice.HorizontalQuakeforce;
				this.HydrostaticPore = aSlice.HydrostaticPore;
				this.FWaterLoadStress = aSlice.WaterLoadStress;
				this.FShearStress = aSlice.ShearStress;
				this.FNormalStress = aSlice.NormalStress;
				this.FCu = aSlice.Cu;
				this.FK0 = aSlice.K0;
				this.FLoadStress = aSlice.LoadStress;
				this.FSigmaAlfa = aSlice.SigmaAlfa;
				this.FZwaartepunt = aSlice.Zwaartepunt;
				this.FPseudoFactor = aSlice.PseudoFactor;
				this.FInLayer = aSlice.InLayer;
				this.FSpanTabel = aSlice.SpanTabel;
				this.FSoilNumber = aSlice.SoilNumber;
				// Array reference assignment; both slices point to the same int array.
				this.FLayersAbove = aSlice.LayersAbove;
				this.FLeftForce = aSlice.LeftForce;
				this.FRightForce = aSlice.RightForce;
				this.FLeftForceZ = aSlice.LeftForceZ;
				this.FRightforceZ = aSlice.RightforceZ;
				this.FLeftForceAngle = aSlice.LeftForceAngle;
				this.FRightForceAngle = aSlice.RightForceAngle;
				this.FTmpSafety = aSlice.TmpSafety;
				this.FIsInActiveArea = aSlice.IsInActiveArea;
				this.FIsActive = aSlice.IsActive;
				this.FXMidRotated = aSlice.XMidRotated;
				this.FStrengthType = aSlice.StrengthType;
				this.FInterpolationFactorCu = aSlice.InterpolationFactorCu;
				this.FSoilGroupNumber = aSlice.SoilGroupNumber;
				this.FEndResistanceMoment = aSlice.EndResistanceMoment;
				return;
			}
			// Reached only for a null source.
			this.InitSliceData();
		}
		/// <summary>
		/// Must run after the corner coordinates are set. Width, angles and arc length all depend
		/// on them, and the force methods read these stored values.
		/// </summary>
		public void CreateGeometryItems()
		{
			this.FXMid = this.GetXMid();
			this.FZBottomMid = this.GetZBotMid();
			this.FZTopMid = this.GetZTopMid();
			this.FWidth = this.GetWidth();
			this.FBottomAngle = this.GetBottomAngle();
			this.FTopAngle = this.GetTopAngle();
			this.FArclength = this.GetArcLength();
		}
		public void addCalculatedProperties()
		{
			this.CreateGeometryItems();
		}
		/// <summary>
		/// Solves equilibrium of the slice for the right interslice force, given LeftForce, both
		/// force angles and the trial safety factor TmpSafety. PhiBottom is in degrees and
		/// converted here. TmpSafety of 0 gives infinity or NaN.
		/// </summary>
		public double GetRightForce()
		{
			double result;
			// Vertical load: weight plus external load plus soil quake stress times width.
			double verticalLoad = this.FWeight + this.FExternalLoad + this.FSigmaSoilQuake * Width;
			double denominator;
			double numerator;
			// Water on the surface turned into a force by multiplying by width.
			double surfaceWaterForce = this.FPoreOnSurface * Width;
			// Denominator: the projection of the right force direction onto the slip base, with
			// friction divided by the safety factor. A zero value gives an infinite result.
			denominator = Math.Cos(-BottomAngle - FRightForceAngle) + Math.Tan(FPhiBottom * MStabConstants.DEG) * Math.Sin(-BottomAngle - FRightForceAngle) / FTmpSafety;
			numerator = surfaceWaterForce * Math.Sin(-BottomAngle + TopAngle) + verticalLoad * Math.Sin(-BottomAngle) + FHorizontalQuakeforce * Math.Cos(-BottomAngle) - FCohBottom * ArcLength / FTmpSafety - Math.Tan(FPhiBottom * MStabConstants.DEG) / FTmpSafety * (surfaceWaterForce * Math.Cos(-BottomAngle + TopAngle) + verticalLoad * Math.Cos(-BottomAngle) - FHorizontalQuakeforce * Math.Sin(-BottomAngle) - TotalPore * ArcLength) + FLeftForce * (Math.Cos(-BottomAngle - FLeftForceAngle) + Math.Tan(FPhiBottom * MStabConstants.DEG) * Math.Sin(-BottomAngle - FLeftForceAngle) / FTmpSafety);
			result = numerator / denominator;
			return result;
		}
		public double GetRightForceZ()
		{
			double result;
			double surfaceWaterForce = this.FPoreOnSurface * Width;
			// Horizontal component of the right force. When it is zero the method returns 0 and no
			// lever arm is computed, which avoids dividing by zero.
			result = this.FRightForce * Math.Cos(this.FRightForceAngle);
			if (result != 0.0)
			{
				// Moment balance about the base midpoint gives the force height. For example, when
				// only the left force acts horizontally at the same height as the right force, the
				// result equals LeftForceZ.
				result = ZBottomMid + (FLeftForce * Math.Cos(FLeftForceAngle) * (FLeftForceZ - ZBottomMid) - FLeftForce * Math.Sin(FLeftForceAngle) * 0.5 * Width - FRightForce * Math.Sin(FRightForceAngle) * 0.5 * Width + FHorizontalQuakeforce * (FZwaartepunt - ZBottomMid) - surfaceWaterForce * Math.Sin(-TopAngle) * (ZTopMid - ZBottomMid)) / result;
			}
			return result;
		}
		/// <summary>
		/// Moment about aCentre of the slice weight minus the surface water load. A positive value
		/// means the slice lies to the right of the centre.
		/// </summary>
		public double GetSoilMoment(double aCentre)
		{
			double result = (XMid - aCentre) * (Weight - PoreOnSurface * Width);
			return result;
		}
		public void DetermineResultantMoment()
		{
			// The quake force acts at the centre of gravity, and HPoreOnSurface acts over the
			// height from base to top.
			this.FResultantMoment = FHorizontalQuakeforce * (FZwaartepunt - FZBottomMid) + HPoreOnSurface * (FZTopMid - FZBottomMid);
		}
		/// <summary>
		/// Net driving force along the base, with friction mobilised at angle atan(tan(phi) /
		/// TmpSafety). Compute this before DetermineResultantForce.
		/// </summary>
		public void DetermineResultantNorm()
		{
			double verticalLoad = FWeight + FExternalLoad + FSigmaSoilQuake * FWidth;
			double surfaceWaterForce = FPoreOnSurface * FWidth / Math.Cos(-FTopAngle);
			// Mobilised friction angle. For phi = 30 and TmpSafety = 1.5: atan(0.577 / 1.5) gives
			// about 0.367 rad.
			double mobilisedPhi = Math.Atan(Math.Tan(FPhiBottom * MStabConstants.DEG) / FTmpSafety);
			this.FResultantNorm = surfaceWaterForce * Math.Sin(-FBottomAngle + FTopAngle - mobilisedPhi) + verticalLoad * Math.Sin(-BottomAngle - mobilisedPhi) + FHorizontalQuakeforce * Math.Cos(-BottomAngle - mobilisedPhi) - FCohBottom * ArcLength / FTmpSafety * Math.Cos(mobilisedPhi) + FTotalPore * ArcLength * Math.Sin(mobilisedPhi);
		}
		public void DetermineResultantForce()
		{
			double mobilisedPhi = Math.Atan(Math.Tan(FPhiBottom * MStabConstants.DEG) / FTmpSafety);
			// Needs ResultantNorm and ResultantAngle set first. When ResultantAngle is still NaN,
			// the result is NaN.
			FResultantForce = FResultantNorm / Math.Cos(-BottomAngle - mobilisedPhi - FResultantAngle);
		}
		/// <summary>
		/// Order matters: call DetermineResultantMoment, then DetermineResultantNorm, then
		/// DetermineResultantForce, then this method. The right force is the left force plus the
		/// resultant, and it takes on the resultant's angle.
		/// </summary>
		public void DetermineInterSliceForces()
		{
			FRightForce = FLeftForce + FResultantForce;
			// Divides by RightForce and by cos(ResultantAngle); a zero right force or an angle of
			// 90 degrees gives infinity or NaN.
			FRightforceZ = (FResultantMoment + FLeftForce * Math.Cos(FResultantAngle) * (FLeftForceZ - FZBottomMid) - (FLeftForce + FRightForce) * Math.Sin(FResultantAngle) * FWidth / 2.0) / FRightForce / Math.Cos(FResultantAngle) + FZBottomMid;
			FRightForceAngle = FResultantAngle;
		}
		/// <summary>
		/// Determines the order in a list.
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Throws InvalidCastException for a non-Tslice object and NullReferenceException for
			// null.
			return this.xLeft.CompareTo(((Tslice)obj).xLeft);
		}
		/// <summary>
		/// Init. slice variables.
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private void InitSliceData()
		{
			this.FXRight = 0.0;
			this.FxLeft = 0.0;
			this.FzBottomRight = 0.0;
			this.FzBottomLeft = 0.0;
			this.FzTopRight = 0.0;
			this.FzTopLeft = 0.0;
			this.FPhiBottom = 0.0;
			this.Dilatancy = 0.0;
			this.FCohBottom = 0.0;
			this.FPoreOnSurface = 0.0;
			this.FHPoreOnSurface = 0.0;
			this.FVPoreOnSurface = 0.0;
			this.FWeight = 0.0;
			this.FPnLinePore = 0.0;
			this.FAanpasPore = 0.0;
			this.FSigmaWaterQuake = 0.0;
			this.FSigmaSoilQuake = 0.0;
			this.FHorizontalQuakeforce = 0.0;
			this.FWaterLoadStress = 0.0;
			this.FExternalLoad = 0.0;
			this.FTotalStress = 0.0;
			this.FEffectiveStress = 0.0;
			this.FPreLoadStress = 0.0;
			this.FHydrostaticPore = 0.0;
			this.FTotalPore = 0.0;
			this.FPnLinePoreDeltaProb = 0.0;
			this.ShearStress = 0.0;
			this.NormalStress = 0.0;
			this.Cu = 0.0;
			this.K0 = 0.0;
			this.LoadStress = 0.0;
			this.SigmaAlfa = 0.0;
			this.PseudoFactor = 0.0;
			this.InLayer = 0;
			this.SpanTabel = 0;
			this.SoilNumber = -1;
			// Interslice forces go back to NaN to mean "not computed", while their angles reset to
			// 0 rather than the NaN used by the field initialisers.
			this.LeftForce = double.NaN;
			this.RightForce = double.NaN;
			this.LeftForceZ = 0.0;
			this.RightforceZ = 0.0;
			this.LeftForceAngle = 0.0;
			this.RightForceAngle = 0.0;
			// TmpSafety of 0 means every force method divides by zero until a trial factor is set.
			this.TmpSafety = 0.0;
			this.FIsSelected = false;
			this.FIsActive = true;
			this.FXMidRotated = 0.0;
			this.FInterpolationFactorCu = 1.0;
			this.FSoilGroupNumber = 0;
			this.FEndResistanceMoment = 0.0;
		}
		/// <summary>
		/// Determines mid between top and bottomlines.
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private double GetXMid()
		{
			double result = (this.FxLeft + this.FXRight) / 2.0;
			return result;
		}
		/// <summary>
		/// Determines mid between left and right points of bottomline.
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private double GetZBotMid()
		{
			double result = (this.FzBottomLeft + this.FzBottomRight) / 2.0;
			return result;
		}
		/// <summary>
		/// Determines mid between left and right points of topline.
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private double GetZTopMid()
		{
			double result = (this.FzTopLeft + this.FzTopRight) / 2.0;
			return result;
		}
		/// <summary>
		/// Determines the lenght between left and right.
		/// </summary>
		private double GetWidth()
		{
			// Abs keeps the width positive even if xRight < xLeft, while the angle methods below
			// keep the sign.
			double result = Math.Abs(this.FXRight - this.FxLeft);
			return result;
		}
		/// <summary>
		/// Determines the angle between the Z-axis and surface from end right bottom.
		/// Calculates in Radians.
		/// If the value 90 degrees the value of distance (surface) = 0,0;
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private double GetBottomAngle()
		{
			double result;
			try
			{
				// Atan2 does not throw; with equal x values it returns plus or minus pi/2, or 0
				// when both differences are zero. So the catch below is not reached in practice.
				result = Math.Atan2((this.FzBottomRight - this.FzBottomLeft), (this.FXRight - this.FxLeft));
			}
			catch
			{
				result = 1.5707963267948966;
			}
			return result;
		}
		/// <summary>
		/// Determines the angle between the Z-axis and surface from end right top.
		/// Calculates in Radians.
		/// If the value 90 degrees the value of distance (surface) = 0,0;
		/// Prerequisites: none.
		/// Sideeffects: none.
		/// </summary>
		private double GetTopAngle()
		{
			double result;
			try
			{
				result = Math.Atan2((this.FzTopRight - this.FzTopLeft), (this.FXRight - this.FxLeft));
			}
			catch
			{
				result = 1.5707963267948966;
			}
			return result;
		}
		/// <summary>
		/// Determines the arclenght from left to right bottomEnd.
		/// </summary>
		private double GetArcLength()
		{
			// Straight base length. For dx = 3 and dz = 4 the length is 5.
			double result = Math.Sqrt(Math.Pow(this.FzBottomRight - this.FzBottomLeft, 2.0) + Math.Pow(this.FXRight - this.FxLeft, 2.0));
			return result;
		}
		/// <summary>
		/// Determines excessporepressure.
		/// </summary>
		private double GetExcessPore()
		{
			double result = this.FTotalPore - this.FHydrostaticPore;
			return result;
		}
		/// <summary>
		/// GGU computes the uplift > 0.
		/// </summary>
		private double GetUpLift()
		{
			double totalPore;
			// With no positive pore pressure the ratio is undefined, so a fixed 100 is returned
			// instead. For example, TotalStress 50 and TotalPore 20 give 2.5.
			if (this.FTotalPore > 0.0)
			{
				totalPore = this.FTotalStress / this.FTotalPore;
			}
			else
			{
				totalPore = 100.0;
			}
			return totalPore;
		}
		/// <summary>
		/// Determines excessporepressure on the A-line +Boundless load.
		/// </summary>
		private double GetTotAanpasPore()
		{
			double result = this.FWaterLoadStress + this.FAanpasPore;
			return result;
		}
	}
}
