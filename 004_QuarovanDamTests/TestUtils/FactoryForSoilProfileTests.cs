using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics.TestUtils
{
    /// <summary>
    /// 1D soil profiles for the tests, listed top down (layer top levels); each ends at -20 (the one-sand-layer Sellmeijer profile at -10).
    /// Clay weighs 12 above and below the phreatic level, sand 18 above and 20 below; the sands carry
    /// the piping parameters (kx 0.0001 m/s, d70 0.0002 m, White's constant 0.25, bedding angle 37).
    /// The clay's 12 is what the first commit's uplift and piping tests expect: under 1.5 m of water
    /// in the ditch of the tutorial dike (bottom -2), 3 m of it over the sand at -5 weigh 14.715 + 36
    /// against 9.81 * (2.65 + 5): 0.675781 (UpliftLocationDeterminatorTest); 2 m at the dike toe over
    /// the Sellmeijer sand weigh 24 against 9.81 * 3, uplift (PipingCalculatorSellmeijer4ForcesTest).
    /// </summary>
    public static class FactoryForSoilProfileTests
    {
        private const double BottomLevel = -20;

        /// <summary>Clay from 10, no aquifer.</summary>
        public static SoilProfile1D CreateSimpleProfile()
        {
            return CreateProfile("SimpleProfile", Clay(10));
        }

        /// <summary>Clay from 10, sand (aquifer) from -5: from level 2 down, 7 m of clay cover the sand.</summary>
        public static SoilProfile1D CreateClaySandProfile()
        {
            return CreateProfile("ClaySandProfile", Clay(10), Sand(-5));
        }

        /// <summary>
        /// Clay from 10, sand (the in-between aquifer) from 1, clay from -1.5, sand (the bottom
        /// aquifer) from -5.
        /// </summary>
        public static SoilProfile1D CreateClaySandClaySandProfile()
        {
            return CreateProfile("ClaySandClaySandProfile", Clay(10), Sand(1), Clay(-1.5), Sand(-5));
        }

        /// <summary>Clay from 10, sand from 1, clay from -5, sand from -8, clay from -12, sand from -15.</summary>
        public static SoilProfile1D CreateClaySandClaySandClaySandProfile()
        {
            return CreateProfile("ClaySandClaySandClaySandProfile", Clay(10), Sand(1), Clay(-5), Sand(-8), Clay(-12), Sand(-15));
        }

        /// <summary>Clay from 10, peat from 2, sand from 0, clay from -5, sand from -10.</summary>
        public static SoilProfile1D CreateComplexProfile()
        {
            return CreateProfile("ComplexProfile", Clay(10), Peat(2), Sand(0), Clay(-5), Sand(-10));
        }

        /// <summary>
        /// Clay weighing 1 (above and below the phreatic level) from 5, fine sand (aquifer, d70
        /// 0.00015 m: d50 121.5 um, creep factor 18) from -5. As the first commit's tests expect on
        /// the tutorial dike: at the ditch (58.5, 0) with PL3 at 2.65 the 5 m of clay give 5 against
        /// 9.81 * 7.65, 0.0666254 (UpliftLocationDeterminatorTest); with a river level of 2, uplift at
        /// the dike toe, 40.5 / 18 = 2.25 over 2 - 0 - 0.3 * 5 = 0.5: 4.5 (PipingCalculatorBlighTest).
        /// </summary>
        public static SoilProfile1D CreateClaySandProfileForPipingBligh()
        {
            var clay = Clay(5);
            clay.Soil.AbovePhreaticLevel = 1;
            clay.Soil.BelowPhreaticLevel = 1;
            var sand = Sand(-5);
            sand.Soil.DiameterD70 = 0.00015;
            return CreateProfile("ClaySandProfileForPipingBligh", clay, sand);
        }

        /// <summary>Clay from 5, sand from -3, clay from -8, sand from -10.</summary>
        public static SoilProfile1D CreateClaySandClaySandProfileForPipingBligh()
        {
            return CreateProfile("ClaySandClaySandProfileForPipingBligh", Clay(5), Sand(-3), Clay(-8), Sand(-10));
        }

        /// <summary>Clay cover from 10 over one sand layer (aquifer) from -2 to the bottom at -10.</summary>
        public static SoilProfile1D CreatePipingSellmeijerProfileWithOneSandlayer()
        {
            var profile = CreateProfile("PipingSellmeijerProfileWithOneSandlayer", Clay(10), Sand(-2));
            profile.BottomLevel = -10;
            return profile;
        }

        /// <summary>Clay cover from 10 over sand (aquifer) from -4.</summary>
        public static SoilProfile1D CreatePipingDesignSellmeijerDesign()
        {
            return CreateProfile("PipingDesignSellmeijerDesign", Clay(10), Sand(-4));
        }

        /// <summary>Heavy clay (18 above, 20 below the phreatic level) from 10, sand from -5.</summary>
        public static SoilProfile1D CreateHeavyClaySandProfileForHydraulicShortcutEvaluator()
        {
            var heavyClay = Clay(10);
            heavyClay.Soil.AbovePhreaticLevel = 18;
            heavyClay.Soil.BelowPhreaticLevel = 20;
            return CreateProfile("HeavyClaySandProfile", heavyClay, Sand(-5));
        }

        /// <summary>Clay from 10, peat from 5, clay from 2, sand (the only aquifer) from -2.5, clay from -10.</summary>
        public static SoilProfile1D Create5LayerProfileWith1Aquifer()
        {
            return CreateProfile("5LayerProfileWith1Aquifer", Clay(10), Peat(5), Clay(2), Sand(-2.5), Clay(-10));
        }

        /// <summary>
        /// Clay from 10, sand (the in-between aquifer) from 1, clay from -1.5 and from -2.3 (two
        /// layers the penetration can reach), sand (the bottom aquifer) from -5.
        /// </summary>
        public static SoilProfile1D CreateMultiInfiltrationLayerProfile()
        {
            return CreateProfile("MultiInfiltrationLayerProfile", Clay(10), Sand(1), Clay(-1.5), Clay(-2.3), Sand(-5));
        }

        private static SoilProfile1D CreateProfile(string name, params SoilLayer1D[] layers)
        {
            var profile = new SoilProfile1D { Name = name, BottomLevel = BottomLevel };
            foreach (var layer in layers)
            {
                profile.Layers.Add(layer);
            }
            // Unique layer ids (L0, L1, ...), as the profiles of a soil database have.
            profile.EnsureUniqueLayerIds();
            return profile;
        }

        private static SoilLayer1D Clay(double topLevel)
        {
            var soil = new Soil("Clay", 12, 12) { SoilType = SoilType.Clay };
            return new SoilLayer1D(soil, topLevel) { IsAquifer = false };
        }

        private static SoilLayer1D Peat(double topLevel)
        {
            var soil = new Soil("Peat", 11, 11) { SoilType = SoilType.Peat };
            return new SoilLayer1D(soil, topLevel) { IsAquifer = false };
        }

        private static SoilLayer1D Sand(double topLevel)
        {
            var soil = new Soil("Sand", 20, 18, 0.0001, 0.0002, 0.25, 37) { SoilType = SoilType.Sand };
            return new SoilLayer1D(soil, topLevel) { IsAquifer = true };
        }
    }
}
