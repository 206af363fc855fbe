using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Input data model for StressModels
    /// </summary>
    public class StressModel
    {
        private SoilProfile2D soilProfile = new SoilProfile2D();
        private Waternet waternet = new Waternet();
        /// <summary>
        /// The collections are readonly and exposed by reference, so callers fill them in place and
        /// cannot replace them.
        /// </summary>
        private readonly List<LineLoad> lineLoads = new List<LineLoad>();
        private readonly List<UniformLoad> uniformLoads = new List<UniformLoad>();
        private readonly List<TreeOnSlope> treeOnSlopes = new List<TreeOnSlope>();
        private Earthquake earthquake = new Earthquake();
        private readonly List<MultiplicationFactorOnCPhiForUplift> upliftFactors = new List<MultiplicationFactorOnCPhiForUplift>();
        private DegreeofConsolidationMatrix consolidationMatrix = new DegreeofConsolidationMatrix();
        private YieldStressField yieldStressField = new YieldStressField();
        private readonly List<PreConsolidationStress> stressPoints = new List<PreConsolidationStress>();
        private readonly List<FixedSoilStress> soilStresses = new List<FixedSoilStress>();

        /// <summary>
        /// SoilProfile2Ds 
        /// </summary>
        public SoilProfile2D SoilProfile
        {
            get
            {
                return soilProfile;
            }
            set
            {
                soilProfile = value;
            }
        }
        /// <summary>
        /// Gets or sets the waternet which is used for the stress model
        /// </summary>
        public Waternet Waternet
        {
            get
            {
                return waternet;
            }
            set
            {
                waternet = value;
            }
        }
        /// <summary>
        /// Gets or sets the collection of line loads
        /// </summary>
        public List<LineLoad> LineLoads
        {
            get { return lineLoads; }
        }
        /// <summary>
        /// Gets or sets the collection of uniform loads
        /// </summary>
        public List<UniformLoad> UniformLoads
        {
            get { return uniformLoads; }
        }
        /// <summary>
        /// Gets or sets the collection of tree on slopes
        /// </summary>
        public List<TreeOnSlope> TreeOnSlopes
        {
            get { return treeOnSlopes; }
        }
        /// <summary>
        /// Gets or sets earthquake coefficiënts used for the stress model
        /// </summary>
        public Earthquake Earthquake
        {
            get { return earthquake; }
            set { earthquake = value; }
        }
        /// <summary>
        /// Gets or sets the consolidation matrix which is used for the stress model
        /// </summary>
        public DegreeofConsolidationMatrix ConsolidationMatrix
        {
            get
            {
                return consolidationMatrix;
            }
            set
            {
                consolidationMatrix = value;
            }
        }

        /// <summary>
        /// Gets or sets the yield stress field which is used for the stress model
        /// </summary>
        public YieldStressField YieldStressField
        {
            get { return yieldStressField; }
            set { yieldStressField = value; }
        }

        /// <summary>
        /// Gets or sets the collection of multiplocation factors on cPhi for uplift
        /// </summary>
        public List<MultiplicationFactorOnCPhiForUplift> UpliftFactors
        {
            get { return upliftFactors; }
        }
        /// <summary>
        /// Gets or sets the collection of stress points
        /// </summary>
        public List<PreConsolidationStress> StressPoints
        {
            get { return stressPoints; }
        }

        /// <summary>
        /// Gets or sets the collection of soil stresses
        /// </summary>
        public List<FixedSoilStress> SoilStresses
        {
            get { return soilStresses; }
        }
    }

    /// <summary>
    /// Object representing an output point containing effective stress, total stress, soil weight and precon pressure (all in kN/m2)
    /// </summary>
    public class StressPoint
    {
        private double x;
        private double z;
        private double soilWeight;
        private double effectiveStress;
        private double totalStress;
        private double loadsPressure;
        private double excessPorePressure;
        private double hydraulicPorePressure;
        private double totalPorePressure;
        private double cohesion;
        private double frictionAngle;
        private double yieldStress;

        /// <summary>
        /// Constructs a new instance of <see cref="StressPoint"/>
        /// </summary>
        public StressPoint()
        {
        }

        /// <summary>
        /// Gets or sets the horizontal coordinate of this stress point
        /// </summary>
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical coordinate of this stress point
        /// </summary>
        public double Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        /// <summary>
        /// Gets or sets the soil weight of the layer of this stress point, 
        /// in kN/m² (negative is downwards)
        /// </summary>
        public double SoilWeight
        {
            get
            {
                return soilWeight;
            }
            set
            {
                soilWeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the effective stress on this stress point, 
        /// in kN/m² (negative is downwards)
        /// </summary>
        public double EffectiveStress
        {
            get
            {
                return effectiveStress;
            }
            set
            {
                effectiveStress = value;
            }
        }

        /// <summary>
        /// Gets or sets the total stress on this stress point, 
        /// in kN/m² (negative is downwards)
        /// </summary>
        public double TotalStress
        {
            get
            {
                return totalStress;
            }
            set
            {
                totalStress = value;
            }
        }

        /// <summary>
        /// Gets or sets the excess pore pressure on this stress point, 
        /// in kN/m² (negative is downwards)
        /// </summary>
        public double ExcessPorePressure
        {
            get
            {
                return excessPorePressure;
            }
            set
            {
                excessPorePressure = value;
            }
        }

        /// <summary>
        /// Gets or sets the hydraulic pore pressure (=stationary water pressure) 
        /// on this stress point, in kN/m² (negative is downwards)
        /// </summary>
        public double HydraulicPorePressure
        {
            get
            {
                return hydraulicPorePressure;
            }
            set
            {
                hydraulicPorePressure = value;
            }
        }

        /// <summary>
        /// Gets or sets the total pore pressure as the sum of the excess pore 
        /// pressure and the hydraulic pore pressure
        /// </summary>
        public double TotalPorePressure
        {
            get
            {
                return totalPorePressure;
            }
            set
            {
                totalPorePressure = value;
            }
        }

        /// <summary>
        /// Gets or sets the cohesion in kN/m²
        /// </summary>
        public double Cohesion
        {
            get 
            { 
                return cohesion;
            }
            set 
            { 
                cohesion = value; 
            }
        }

        /// <summary>
        /// Gets or sets the phi angle
        /// </summary>
        public double FrictionAngle
        {
            get 
            { 
                return frictionAngle;
            }
            set 
            { 
                frictionAngle = value; 
            }
        }

        /// <summary>
        /// Gets or sets the yield stress in kN/m² (always assumed to be positive!)
        /// </summary>
        public double YieldStress
        {
            get 
            {
                return yieldStress;
            }
            set 
            {
                yieldStress = value;
            }
        }

        /// <summary>
        /// Gets or sets the loads on the stress point in kN/m² 
        /// (always assumed to be negative, if there would be any!)
        /// </summary>
        public double LoadsPressure
        {
            get
            {
                return loadsPressure;
            }
            set
            {
                loadsPressure = value;
            }
        }

        /// <summary>
        /// also uses yield stress in kN/m²
        /// </summary>
        public double POP
        {
            // Pre-overburden pressure as yield stress minus effective stress, in kN/m².
            get { return YieldStress - EffectiveStress; }
        }

        /// <summary>
        /// dimensionless
        /// </summary>
        public double OCR
        {
            get
            {
                // OCR is defined only for positive effective stress; zero or negative gives NaN
                // instead of a division result.
                if (EffectiveStress > 0)
                {
                    return YieldStress / EffectiveStress;
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Indicates whether the specified stress point matches this one
        /// with a specific precision
        /// </summary>
        /// <param name="other">A stress point to compare with this stress point</param>
        /// <returns>True if stress point matches this one, false otherwise</returns>
        public bool HasSameValues(StressPoint other)
        {
            // Coordinates match to 0.001 m and stresses to 0.01 kN/m²; cohesion and friction angle
            // are not compared.
            if (X.AlmostEquals(other.X, 0.001) &&
                Z.AlmostEquals(other.Z, 0.001) &&
                SoilWeight.AlmostEquals(other.SoilWeight, 0.01) &&
                ExcessPorePressure.AlmostEquals(other.ExcessPorePressure, 0.01) &&
                LoadsPressure.AlmostEquals(other.LoadsPressure, 0.01) &&
                TotalStress.AlmostEquals(other.TotalStress, 0.01) &&
                EffectiveStress.AlmostEquals(other.EffectiveStress, 0.01) &&
                HydraulicPorePressure.AlmostEquals(other.HydraulicPorePressure, 0.01))
            {
                // Two NaN yield stresses count as equal, since NaN never compares equal to itself.
                if (double.IsNaN(YieldStress) && double.IsNaN(other.YieldStress))
                {
                    return true;
                }
                return YieldStress.AlmostEquals(other.YieldStress, 0.01);
            }
            return false;
        }
    }
}
