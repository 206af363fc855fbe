using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// Structure with model data
	/// </summary>
	public struct TModelData{
		 /// <summary>
		 /// CalcType and IsProbabilistic are separate fields, so nothing in this struct keeps them
		 /// in step.
		 /// </summary>
		 public TCalculationTypeSet CalcType;
		 public bool IsProbabilistic;
		 public double StandardDeviation;
		 public double VarEdgeContribution;
		 public double Reference;
		 public double LimitValue;
		 public bool IsEndSectionUsed;
		 public double SectionLength;
		 public TProbInputValuesSet DefaultInputValues;
		 public bool HasGlobalMeasurements;
		 public bool IsGlobalMesurement;
		 public TMatStrengthTypeSet DefaultStrength;
		 public bool HasAlternativeStrength;
		 public bool HasZonePlot;
		 public double LatStressRatio;
		 public bool LeftSideIsActive;
	}

	//!< Soillayer structure
	public struct TSoilrecord
	{
		/// <summary>
		/// Toplevel and Bottomlevel bound one soil layer on a vertical.
		/// </summary>
		public double Toplevel;
		public double Bottomlevel;
		public int Soilnumber;
		public int LayerNumber;
	}
	
	//!< Result structure to obtain minimum
	public struct TMinimumResultData{
		/// <summary>
		/// FStability and FReliability sit side by side, so one record can hold either kind of
		/// result.
		/// </summary>
		public double FStability;
		public double FReliability;
		public double XLeft;
		public double ZActive;
		public double XActive;
		public double ZTangent;
		public double XPassive;
		public double ZPassive;
		public double XRight;
		/// <summary>
		/// Zone3Nr is kept separately from ZoneNr.
		/// </summary>
		public int ZoneNr;
		public int Zone3Nr;
	}
	
	//!< Horizontal balance data, calculation start
	public struct THorizontalbalanceData{
		/// <summary>
		/// Bounds of the search area for the horizontal balance, with the number of Z intervals
		/// between ZCoorMin and ZCoorTop.
		/// </summary>
		public double XCoorMin;
		public double XCoormax;
		public double ZCoorMin;
		public double ZCoorTop;
		public int NumberOfIntervalOnZ;
	}

	/// <summary>
	/// Point of the rest profile; it uses Y where other structs here use Z.
	/// </summary>
	public struct TRestProfileRec
	{	//!< XPosition
		public double XCoor;
		//!< YPosition
		public double YCoor;
	}

	//!< Spencer Plane data structure
	public struct TSpencerPlaneData{
		public int NumberofIntervals;
		/// <summary>
		/// Topline and BottomLine bound the Spencer plane; both arrays are null until assigned.
		/// </summary>
		public TPoints [] Topline;
		public TPoints [] BottomLine;
	}

	//!< Minimum circle data for active and passive centre points
	public struct TMinCircleType
	{
		/// <summary>
		/// Centre coordinates use Y where other structs here use Z.
		/// </summary>
		public double ActiveCentrePointX;
		public double ActiveCentrePointY;
		public double ActiveCentrePointRad;
		public double PasiveCentrePointX;
		public double PasiveCentrePointY;
		public double PasiveCentrePointRad;
		public int ZoneNumber;
	}

    /// <summary>
    /// Specifies the side for a model
    /// </summary>
	public enum  TStabilitySideSet
	{
		LeftSide,
		RightSide
	}

	//!< Structure containing locations of important positions in profile for determination of the zoning
	public struct TZoneData{
		public double DikeTableHeight;
		public double DikeTableWidth;
		public double XStart;
		public double YStartDOV;
		public double XStartDOV;
		public double XBotLeft;
		public double YBotLeft;
		public double XBotRight;
		public double YBotRight;
		public double XRoadLeft;
		public double YRoadLeft;
		public double XRoadRight;
		public double YRoadRight;
		public double XMHWInfluence;
		public double YMHWInfluence;
		public bool IsDOVCalculation;
		/// <summary>
		/// Declared order gives LeftSide value 0, so a default TZoneData selects the left side.
		/// </summary>
		public TStabilitySideSet StabilitySide;
		public double RemoldingReductionFactor;
		/// <summary>
		/// The a and b safety values are paired per zone.
		/// </summary>
		public double SafetyZone1a;
		public double SafetyZone1b;
		public double SafetyZone2a;
		public double SafetyZone2b;
		public double SafetyZone3a;
		public double SafetyZone3b;
		public double SchematizationReductionFactor;
		public bool StandardOvertopping;
		public double XSafeprofileStart;
	}
	//!< Cosine acceleration data
	public struct TCosAccsData{
		public double Xmid;        //!< Horizontal position
		public double Zmid;        //!< Vertical position
		public double Zpde;
		public double Slope;       //!< Slope
		public double Acceleration;//!< Cosine Acceleration value
	}
	//!< Layer record
	public struct TLayerRecord{
		public int LayerNumber;
		public double MinX;
		public double MinZ;
		public double MaxX;
		public double MaxZ;
		public int MaterialNumber;
		public double Area;
		public int NumberOfLayerPoints;
		/// <summary>
		/// NumberOfLayerPoints is stored apart from Layerpoints, so nothing here keeps it equal to
		/// Layerpoints.Count.
		/// </summary>
		public List<TPoints> Layerpoints;
	}

	//!< Waterline record
	public struct TWaterLineRecord 
	{
		public double MinX;
		public double MinZ;
		public double MaxX;
		public double MaxZ;
		public int PLLineNumber;
		/// <summary>
		/// MinX, MinZ, MaxX and MaxZ are held beside the point array and are not computed from it
		/// here.
		/// </summary>
		public TPoints[] Waterline;
	}

	//!< Intersection of a waterline at a vertical
	public struct TIntersectWaterline
	{
		/// <summary>
		/// ZCoord is where the vertical meets the waterline given by WaterLineIndex.
		/// </summary>
		public double ZCoord;
		public int WaterLineIndex;
		public bool IsPhreatic;
	}

	//!< Vertical data structure
	public struct TVerticalData
	{
		/// <summary>
		/// One vertical's phreatic level, soil layers and waternet values.
		/// </summary>
		public double Freaticlevel;
		public TSoilrecord[] SoilData;
		public TWaternetRecord[] WaternetData;
	}

	public struct TSingleHorizontalBalanceResult
	{
		public double XLeft;
		public double Safety;
		public double Resisting;
		public double HorizontalForceleft;
		public double ZTangent;
		public double XRight;
		public double HorizontalForceRight;
	}

    /// <summary>
    /// Contribution, how much does a design value contribute to the failure of the slope
    /// </summary>
	public enum TRelcontributionSet
	{
		Cohesion,
		Phi,
		PorePressure,
		MeasuredCu,
		CalculatedCu,
		StressTable,
		CuGradient,
		CalculatedCuAct,
		CalculatedCuPas,
    	Pop //!< PreOver pressure
	}
}
