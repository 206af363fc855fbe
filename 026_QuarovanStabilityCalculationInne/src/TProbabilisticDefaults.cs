namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// Holds default statistical settings per parameter group: a total variation coefficient, a
	/// partial design factor, a design standard deviation and a distribution type. It has no logic,
	/// so every value is whatever the caller assigns and none is range-checked.
	/// </summary>
	public class TProbabilisticDefaults
	{
		/// <summary>
		/// Partial and standard deviation fields start at 0.0 because the constructor sets nothing;
		/// a caller that divides by them must set them first.
		/// </summary>
		private double FCohesionDesignPartial;
		private double FCohesionDesignStdDev;
		/// <summary>
		/// Default variationcoefficient for cohesion.
		/// </summary>
		private double FCohesionVariationTotal;
		/// <summary>
		/// Default value for the Partial design factor for the compressionratios.
		/// </summary>
		private double FCompressionRatioDesignPartial;
		/// <summary>
		/// Default value for the Standard Deviation for the compressionratios.
		/// </summary>
		private double FCompressionRatioDesignStdDev;
		/// <summary>
		/// Default value for the CoefOfVariation that combines Spatial Auto correlation and Measurement uncertainty.
		/// </summary>
		private double FCompressionRatioVariationTotal;
		/// <summary>
		/// Default value for the Partial design factor for consolidationcoefficient.
		/// </summary>
		private double FConsolidationCoefDesignPartial;
		/// <summary>
		/// Default value for the Standard Deviation for consolidationcoefficient.
		/// </summary>
		private double FConsolidationCoefDesignStdDev;
		/// <summary>
		/// Default value for the CoefOfVariation that combines Spatial Auto correlation and Measurement uncertainty.
		/// </summary>
		private double FConsolidationCoefTotalStdDev;
		/// <summary>
		/// Cu groups mirror the cohesion fields and are likewise zero until assigned.
		/// </summary>
		private double FCuDesignPartial;
		private double FCuDesignStdDev;
		/// <summary>
		/// Default variationCoefficient of undrained shearstrength.
		/// </summary>
		private double FCuVariationTotal;
		/// <summary>
		/// Default value for the Partial design factor.
		/// </summary>
		private double FHydraulicPressureDesignPartial;
		/// <summary>
		/// Default value for the Standard Deviation.
		/// </summary>
		private double FHydraulicPressureDesignStdDev;
		/// <summary>
		/// Default value for the CoefOfVariation that combines Spatial Auto correlation and Measurement uncertainty.
		/// </summary>
		private double FHydraulicPressureTotalStdDev;
		/// <summary>
		/// Mean value for LimitValueBishop.
		/// </summary>
		private double FLimitValueBishopMean;
		/// <summary>
		/// Standard deviation for LimitValueBishop.
		/// </summary>
		private double FLimitValueBishopStdDev;
		/// <summary>
		/// Mean value for LimitValueVan.
		/// </summary>
		private double FLimitValueVanMean;
		/// <summary>
		/// Standard deviation for LimitValueVan.
		/// </summary>
		private double FLimitValueVanStdDev;
		/// <summary>
		/// Phi fields carry no summary but follow the same pattern as cohesion: partial factor,
		/// design standard deviation and total variation.
		/// </summary>
		private double FPhiDesignPartial;
		private double FPhiDesignStdDev;
		private double FPhiVariationTotal;
		/// <summary>
		/// Ratio Cu/Pc design fields, paired with the variation and distribution members below.
		/// </summary>
		private double FRatioCuPcDesignPartial;
		private double FRatioCuPcDesignStdDev;
		/// <summary>
		/// Default variationCoefficient of the ratiocuPc.
		/// </summary>
		private double FRatioCuPcVariationTotal;
		/// <summary>
		/// Fields for the preload stress table, used by the StressTable properties.
		/// </summary>
		private double FStressTableDesignPartial;
		private double FStressTableDesignStdDev;
		/// <summary>
		/// Default variationCoefficient of the preloadstressTable.
		/// </summary>
		private double FStressTableVariationTotal;
		/// <summary>
		/// Fields for POP, exposed through the POP properties.
		/// </summary>
		private double FPOPDesignPartial;
		private double FPOPDesignStdDev;
		/// <summary>
		/// Default variationcoefficient of the preoverburenpressure.
		/// </summary>
		private double FPOPVariationTotal;
		/// <summary>
		/// The variation total is stored as given; no check keeps it non-negative.
		/// </summary>
		public double CohesionVariationTotal
		{
			get
			{
				return this.FCohesionVariationTotal;
			}
			set
			{
				this.FCohesionVariationTotal = value;
			}
		}
		public double CohesionDesignPartial
		{
			get
			{
				return this.FCohesionDesignPartial;
			}
			set
			{
				this.FCohesionDesignPartial = value;
			}
		}
		public double CohesionDesignStdDev
		{
			get
			{
				return this.FCohesionDesignStdDev;
			}
			set
			{
				this.FCohesionDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for cohesion.
		/// </summary>
		public TDistributionTypeSet CohesionDistribution
		{
			get
			{
				return this.FCohesionDistribution;
			}
			set
			{
				this.FCohesionDistribution = value;
			}
		}
		public double PhiVariationTotal
		{
			get
			{
				return this.FPhiVariationTotal;
			}
			set
			{
				this.FPhiVariationTotal = value;
			}
		}
		public double PhiDesignPartial
		{
			get
			{
				return this.FPhiDesignPartial;
			}
			set
			{
				this.FPhiDesignPartial = value;
			}
		}
		public double PhiDesignStdDev
		{
			get
			{
				return this.FPhiDesignStdDev;
			}
			set
			{
				this.FPhiDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for phi.
		/// </summary>
		public TDistributionTypeSet PhiDistribution
		{
			get
			{
				return this.FPhiDistribution;
			}
			set
			{
				this.FPhiDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the VariationCoefficient.
		/// </summary>
		public double StressTableVariationTotal
		{
			get
			{
				return this.FStressTableVariationTotal;
			}
			set
			{
				this.FStressTableVariationTotal = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double StressTableDesignPartial
		{
			get
			{
				return this.FStressTableDesignPartial;
			}
			set
			{
				this.FStressTableDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double StressTableDesignStdDev
		{
			get
			{
				return this.FStressTableDesignStdDev;
			}
			set
			{
				this.FStressTableDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for preloadstressTable.
		/// </summary>
		public TDistributionTypeSet StressTableDistribution
		{
			get
			{
				return this.FStressTableDistribution;
			}
			set
			{
				this.FStressTableDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the VariationCoefficient.
		/// </summary>
		public double RatioCuPcVariationTotal
		{
			get
			{
				return this.FRatioCuPcVariationTotal;
			}
			set
			{
				this.FRatioCuPcVariationTotal = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double RatioCuPcDesignPartial
		{
			get
			{
				return this.FRatioCuPcDesignPartial;
			}
			set
			{
				this.FRatioCuPcDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double RatioCuPcDesignStdDev
		{
			get
			{
				return this.FRatioCuPcDesignStdDev;
			}
			set
			{
				this.FRatioCuPcDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for ratiocuPc.
		/// </summary>
		public TDistributionTypeSet RatioCuPcDistribution
		{
			get
			{
				return this.FRatioCuPcDistribution;
			}
			set
			{
				this.FRatioCuPcDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the VariationCoefficient.
		/// </summary>
		public double CuVariationTotal
		{
			get
			{
				return this.FCuVariationTotal;
			}
			set
			{
				this.FCuVariationTotal = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double CuDesignPartial
		{
			get
			{
				return this.FCuDesignPartial;
			}
			set
			{
				this.FCuDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double CuDesignStdDev
		{
			get
			{
				return this.FCuDesignStdDev;
			}
			set
			{
				this.FCuDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for cu.
		/// </summary>
		public TDistributionTypeSet CuDistribution
		{
			get
			{
				return this.FCuDistribution;
			}
			set
			{
				this.FCuDistribution = value;
			}
		}
		/// <summary>
		/// Gets/Sets the value for the POPLinearTable VariationCoefficient.
		/// </summary>
		public double POPVariationTotal
		{
			get
			{
				return this.FPOPVariationTotal;
			}
			set
			{
				this.FPOPVariationTotal = value;
			}
		}
		/// <summary>
		/// Gets/Sets the value for the POPLinearTable PartialDesignFactor.
		/// </summary>
		public double POPDesignPartial
		{
			get
			{
				return this.FPOPDesignPartial;
			}
			set
			{
				this.FPOPDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/Sets the value for the POPLinearTable StandardDeviation.
		/// </summary>
		public double POPDesignStdDev
		{
			get
			{
				return this.FPOPDesignStdDev;
			}
			set
			{
				this.FPOPDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for POP.
		/// </summary>
		public TDistributionTypeSet POPDistribution
		{
			get
			{
				return this.FPOPDistribution;
			}
			set
			{
				this.FPOPDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the VariationCoefficient.
		/// </summary>
		public double CompressionRatioVariationTotal
		{
			get
			{
				return this.FCompressionRatioVariationTotal;
			}
			set
			{
				this.FCompressionRatioVariationTotal = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double CompressionRatioDesignPartial
		{
			get
			{
				return this.FCompressionRatioDesignPartial;
			}
			set
			{
				this.FCompressionRatioDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double CompressionRatioDesignStdDev
		{
			get
			{
				return this.FCompressionRatioDesignStdDev;
			}
			set
			{
				this.FCompressionRatioDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for the compressionratios.
		/// </summary>
		public TDistributionTypeSet CompressionRatioDistribution
		{
			get
			{
				return this.FCompressionRatioDistribution;
			}
			set
			{
				this.FCompressionRatioDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the TotalStandardDeviation.
		/// </summary>
		public double ConsolidationCoefTotalStdDev
		{
			get
			{
				return this.FConsolidationCoefTotalStdDev;
			}
			set
			{
				this.FConsolidationCoefTotalStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double ConsolidationCoefDesignPartial
		{
			get
			{
				return this.FConsolidationCoefDesignPartial;
			}
			set
			{
				this.FConsolidationCoefDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double ConsolidationCoefDesignStdDev
		{
			get
			{
				return this.FConsolidationCoefDesignStdDev;
			}
			set
			{
				this.FConsolidationCoefDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for consolidationcoefficient.
		/// </summary>
		public TDistributionTypeSet ConsolidationCoefDistribution
		{
			get
			{
				return this.FConsolidationCoefDistribution;
			}
			set
			{
				this.FConsolidationCoefDistribution = value;
			}
		}
		/// <summary>
		/// Default value for the VariationCoefficient.
		/// </summary>
		public double HydraulicPressureTotalStdDev
		{
			get
			{
				return this.FHydraulicPressureTotalStdDev;
			}
			set
			{
				this.FHydraulicPressureTotalStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Design factor.
		/// </summary>
		public double HydraulicPressureDesignPartial
		{
			get
			{
				return this.FHydraulicPressureDesignPartial;
			}
			set
			{
				this.FHydraulicPressureDesignPartial = value;
			}
		}
		/// <summary>
		/// Gets/sets the default value for the Standard Deviation.
		/// </summary>
		public double HydraulicPressureDesignStdDev
		{
			get
			{
				return this.FHydraulicPressureDesignStdDev;
			}
			set
			{
				this.FHydraulicPressureDesignStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets the distribution type for phreatic lines.
		/// </summary>
		public TDistributionTypeSet HydraulicPressureDistribution
		{
			get
			{
				return this.FHydraulicPressureDistribution;
			}
			set
			{
				this.FHydraulicPressureDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets mean value for LimitValueBishop.
		/// </summary>
		public double LimitValueBishopMean
		{
			get
			{
				return this.FLimitValueBishopMean;
			}
			set
			{
				this.FLimitValueBishopMean = value;
			}
		}
		/// <summary>
		/// Gets/sets Standard deviation for LimitValueBishop.
		/// </summary>
		public double LimitValueBishopStdDev
		{
			get
			{
				return this.FLimitValueBishopStdDev;
			}
			set
			{
				this.FLimitValueBishopStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets distribution type for LimitValueBishop.
		/// </summary>
		public TDistributionTypeSet LimitValueBishopDistribution
		{
			get
			{
				return this.FLimitValueBishopDistribution;
			}
			set
			{
				this.FLimitValueBishopDistribution = value;
			}
		}
		/// <summary>
		/// Gets/sets mean value for LimitValueVan.
		/// </summary>
		public double LimitValueVanMean
		{
			get
			{
				return this.FLimitValueVanMean;
			}
			set
			{
				this.FLimitValueVanMean = value;
			}
		}
		/// <summary>
		/// Gets/sets Standard deviation for LimitValueVan.
		/// </summary>
		public double LimitValueVanStdDev
		{
			get
			{
				return this.FLimitValueVanStdDev;
			}
			set
			{
				this.FLimitValueVanStdDev = value;
			}
		}
		/// <summary>
		/// Gets/sets Distribution type for LimitValueVan.
		/// </summary>
		public TDistributionTypeSet LimitValueVanDistribution
		{
			get
			{
				return this.FLimitValueVanDistribution;
			}
			set
			{
				this.FLimitValueVanDistribution = value;
			}
		}
		/// <summary>
		/// Distribution fields share one enum type, so any member may be assigned to any parameter
		/// group.
		/// </summary>
		private TDistributionTypeSet FCohesionDistribution;
		private TDistributionTypeSet FCompressionRatioDistribution;
		private TDistributionTypeSet FConsolidationCoefDistribution;
		private TDistributionTypeSet FCuDistribution;
		private TDistributionTypeSet FHydraulicPressureDistribution;
		private TDistributionTypeSet FLimitValueBishopDistribution;
		private TDistributionTypeSet FLimitValueVanDistribution;
		private TDistributionTypeSet FPhiDistribution;
		private TDistributionTypeSet FPOPDistribution;
		private TDistributionTypeSet FRatioCuPcDistribution;
		private TDistributionTypeSet FStressTableDistribution;
		public TProbabilisticDefaults()
		{
		}
	}
}
