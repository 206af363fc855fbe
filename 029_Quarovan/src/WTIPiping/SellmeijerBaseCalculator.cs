using System;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Any calculator that implements the Sellmeijer formula.
    /// </summary>
    public class SellmeijerBaseCalculator : PipingBaseCalculator
    {
        protected string GammaWaterError
        {
            // Translated on every read, so the text follows the current translation.
            get { return TranslateHelper.Translate(this, "VolumetricWeightWaterZero"); }
        }

        protected string SeepageLengthError
        {
            get { return TranslateHelper.Translate(this, "PipingLengthIncorrectValue"); }
        }

        protected string DAquiferError
        {
            get { return TranslateHelper.Translate(this, "DAquiferIncorrectValue"); }
        }
        
        protected string BeddingAngleError
        {
            get { return TranslateHelper.Translate(this, "BeddingAngleIncorrectValue"); }
        }

        /// <summary>
        /// (Dry-unit weight of the aquifer particles under water (bullet))
        /// </summary>
        protected double gammaSubParticles = 16.5;

        /// <summary>
        /// (White'sche siliciet drag coefficient)
        /// </summary>
        protected double whitesDragCoefficient = 0.25;

        /// <summary>
        /// Dry-unit weight of the aquifer particles under water (bullet).
        /// </summary>
        public double GammaSubParticles
        {
            get { return gammaSubParticles; }
            set { gammaSubParticles = value; }
        }

        /// <summary>
        /// White'sche siliciet drag coefficient.
        /// </summary>
        public double WhitesDragCoefficient
        {
            get { return whitesDragCoefficient; }
            set { whitesDragCoefficient = value; }
        }

        /// <summary>
        /// D70 (m).
        /// </summary>
        private double d70;
        public double D70
        {
            get { return d70; }
            set { d70 = value; }
        }

        private double volumetricWeightOfWater = 9.81;

        /// <summary>
        /// Volumetric weight of water GammaWater (standard = 9.81 kN/m3)
        /// </summary>
        public double VolumetricWeightOfWater
        {
            get { return volumetricWeightOfWater; }
            set { volumetricWeightOfWater = value; }
        }

        /// <summary>
        /// Darcy permeability (m/s).
        /// </summary>
        private double darcyPermeability;
        public double DarcyPermeability
        {
            get { return darcyPermeability; }
            set { darcyPermeability = value; }
        }

        private double kinematicViscosityWater = 1.33e-6;
        /// <summary>
        /// Kinematic viscosity of water
        /// </summary>
        public double KinematicViscosityWater
        {
            get { return kinematicViscosityWater; }
            set { kinematicViscosityWater = value; }
        }

        private double gravity = 9.81;

        /// <summary>
        /// Gravitation coefficient (9.81 kN/m3.s2).
        /// </summary>
        public double Gravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        /// <summary>
        /// Aquifer depth (m)
        /// </summary>
        private double dAquifer;
        public double DAquifer
        {
            get { return dAquifer; }
            set { dAquifer = value; }
        }

        /// <summary>
        /// Validates the calculator before actually performing a calculation.
        /// </summary>
        /// <returns></returns>
        protected override List<string> PerformValidate()
        {
            // Errors are collected rather than thrown, so every bad input is reported at once.
            // Base class errors come first.
            List<string> errors = base.PerformValidate();

            // gamma
            if (Math.Abs(VolumetricWeightOfWater) < 1e-8)
            {
                // Anything within 1e-8 of zero counts as zero, because this weight divides FRes.
                errors.Add(GammaWaterError);
            }

            // seepage length
            if (SeepageLength <= 0.0)
            {
                // Must be positive: FGeom divides by it and FScale takes a cube root of a product
                // with it.
                errors.Add(SeepageLengthError);
            }

            // fy
            if (double.IsNaN(GammaSubParticles))
            {
                // NaN fails every comparison, so range checks alone would let it through. Each NaN
                // gets its own message.
                LogParameterIsNaN(errors, "GammaSubParticles");
            }
            
            // Cc
            if (double.IsNaN(WhitesDragCoefficient))
            {
                LogParameterIsNaN(errors, "WhitesDragCoefficient");
            }

            // d70
            if (double.IsNaN(D70))
            {
                LogParameterIsNaN(errors, "D70");
            }

            // gamma water
            if (double.IsNaN(VolumetricWeightOfWater))
            {
                LogParameterIsNaN(errors, "VolumetricWeightOfWater");
            }

            // k
            if (double.IsNaN(DarcyPermeability))
            {
                LogParameterIsNaN(errors, "DarcyPermeability");
            }

            // nu
            if (double.IsNaN(KinematicViscosityWater))
            {
                LogParameterIsNaN(errors, "KinematicViscosityWater");
            }

            // g
            if (double.IsNaN(Gravity))
            {
                LogParameterIsNaN(errors, "Gravity");
            }

            // D
            if (double.IsNaN(DAquifer))
            {
                LogParameterIsNaN(errors, "DAquifer");
            }
            else if (DAquifer <= 0.0)
            {
                // Reached only for non-NaN values. A zero or negative depth makes the base of
                // FGeom's power zero or negative.
                errors.Add(DAquiferError);
            }

            return errors;
        }

        /// <summary>
        /// Calculate the IntrinsicPermeability value.<br/>
        /// <code>k * nu / g</code>
        /// </summary>
        /// <returns></returns>
        protected double IntrinsicPermeability()
        {
            // Example with the defaults and k = 1e-4 m/s: 1.33e-6 × 1e-4 / 9.81 ≈ 1.36e-11.
            double value = kinematicViscosityWater * darcyPermeability / gravity;
            // Throws rather than returning, because FScale takes a cube root of this value and
            // divides by it.
            if (value <= 0.0)
            {
                var expectedValue = TranslateHelper.Translate(this, "IntrinsicPermeabilityIncorrectValue");
                throw new PipingException<SellmeijerBaseCalculator>(expectedValue);
            }
            return value;
        }
    }
}
