/*
 * Computes the safety factor of one horizontal slip plane at level ZTangent. Reading SafetyFactor
 * runs the steps in order: build the slices for that level, fill them, and derive water forces
 * from the phreatic levels on both sides. It then sums the earthquake forces, takes the passive
 * wedge force and sums the shear resistance. Each step reads slices built by the steps before it.
 * The water forces and resistance stay readable afterwards through Hor1, Hor2 and Resisting.
 */
using System;

namespace Quarovan.Stability.Calculation.Inner
{
    public class THorizontalBalancePlane : TSlipPlane
    {
        private const double DegreesToRadians = Math.PI / 180;

        private double FZTangent;
        private double FZFreaLeft;
        private double FZFreaRight;
        private double FGamWater;
        private double FHor1;
        private double FHor2;
        private double FHorizontalForceEarthQuacke;
        private double FResisting;
        private double FForcePassiveWedge;
        private bool FIsReverse;
        public THorizontalBalancePlane()
        {
        }
        public double ZTangent
        {
            get
            {
                return FZTangent;
            }
            set
            {
                FZTangent = value;
            }
        }
        public double SafetyFactor
        {
            get
            {
                double Result = DetermineSafetyfactor();
                return Result;
            }
        }
        public double ZFreaLeft
        {
            get
            {
                return FZFreaLeft;
            }
            set
            {
                FZFreaLeft = value;
            }
        }
        public double ZFreaRight
        {
            get
            {
                return FZFreaRight;
            }
            set
            {
                FZFreaRight = value;
            }
        }
        public double GamWater
        {
            get
            {
                return FGamWater;
            }
            set
            {
                FGamWater = value;
            }
        }
        public double Hor1
        {
            get
            {
                return FHor1;
            }
            set
            {
                FHor1 = value;
            }
        }
        public double Hor2
        {
            get
            {
                return FHor2;
            }
            set
            {
                FHor2 = value;
            }
        }
        public double Resisting
        {
            get
            {
                return FResisting;
            }
            set
            {
                FResisting = value;
            }
        }

        /// <summary>
        /// Rebuilds FSlices from the slice division for the current ZTangent. Because every read of
        /// SafetyFactor calls this, a change to ZTangent between reads takes effect.
        /// </summary>
        public override void CreateSlices()
        {
            base.CreateSlices();
            FSliceDivision.ZTangent = FZTangent;
            FSliceDivision.DivideFailureSurfaceInSlices();
            FNSlices = FSliceDivision.NSlices;

            FSlices = new Tslice[FNSlices];
            for (int i = 0; i < FNSlices; i++)
            {
                FSlices[i] = new Tslice(FSliceDivision.Slices[i]);
            }
        }
        /// <summary>
        /// Hydrostatic force from the phreatic level down to the plane: 0.5 × h² × gamma. A level 3
        /// above the plane with gamma 10 gives 0.5 × 9 × 10 = 45, and a plane above the phreatic
        /// level gives 0. At least one slice is needed, because the first and last slices are read.
        /// </summary>
        private void DetermineHorizontalForces()
        {
            double force1;
            if (FZTangent > FZFreaLeft)
            {
                force1 = 0;
            }
            else
            {
                force1 = 0.5 * (FZFreaLeft - FZTangent) * (FZFreaLeft - FZTangent) * FGamWater;
            }
            double force2;
            if (FZTangent > FZFreaRight)
            {
                force2 = 0;
            }
            else
            {
                force2 = 0.5 * (FZFreaRight - FZTangent) * (FZFreaRight - FZTangent) * FGamWater;
            }
            FIsReverse = (FSlices[0].ZTopLeft < FSlices[FNSlices - 1].ZTopRight);
            if (FIsReverse)
            {
                FHor1 = force2;
                FHor2 = force1;
            }
            else
            {
                FHor1 = force2;
                FHor2 = force1;
            }
        }
        /// <summary>
        /// Sums arc length times shear strength over all slices. Cohesion is scaled by cos ψ cos φ
        /// / (1 − sin ψ sin φ), and effective stress by cos ψ sin φ / (1 − sin ψ sin φ). With zero
        /// dilatancy these reduce to c cos φ + σ' sin φ. For φ = 30°, c = 5 and σ' = 20 that gives
        /// about 14.33 per unit length. ShearStress is also set on each slice in FSlices.
        /// </summary>
        private double GetHorResistingForce()
        {
            double Result;
            double Resisting;
            Resisting = 0;
            for (int i = 0; i < FNSlices; i++)
            {
                double effectiveCohesion;
                double frictionFactor;
                double frictionExponent;
                double cosPhi;
                double sinPhi;
                double cosDilation;
                double sinDilation;
                Tslice slice = FSlices[i];
                effectiveCohesion = slice.CohBottom;
                sinPhi = Math.Sin(GetSlice(i).PhiBottom * DegreesToRadians);
                cosPhi = Math.Cos(slice.PhiBottom * DegreesToRadians);
                cosDilation = Math.Cos(slice.Dilatancy * DegreesToRadians);
                sinDilation = Math.Sin(slice.Dilatancy * DegreesToRadians);
                frictionExponent = cosDilation * sinPhi / (1 - (sinDilation * sinPhi));
                frictionFactor = cosDilation * cosPhi / (1 - (sinDilation * sinPhi));
                double sheerstress = (effectiveCohesion * frictionFactor) + (slice.EffectiveStress * frictionExponent);
                Resisting = Resisting + (slice.ArcLength * sheerstress);
                slice.NormalStress = slice.EffectiveStress;
                FSlices[i].ShearStress = sheerstress;
            }
            Result = Resisting;
            return Result;
        }
        private bool IsSlipPlaneValid()
        {
            bool Result = true;
            return Result;
        }
        /// <summary>
        /// Returns 9999.999 when the net water force |Hor1 − Hor2| is 0.0001 or less; the
        /// earthquake force does not count toward this test. Otherwise the factor is (resistance +
        /// wedge) / (net water + |quake|). Example: resistance 100, wedge 20, Hor1 45, Hor2 5 and
        /// quake 0 give 120 / 40 = 3.
        /// </summary>
        private double DetermineSafetyfactor()
        {
            double Result = 9999.999;
            if (IsSlipPlaneValid())
            {
                CreateSlices();
                FillSlices();
                DetermineHorizontalForces();
                DetermineEarthQuackeHorizontalForce();
                DeterminePassiveWedge();
                FResisting = GetHorResistingForce();

                if (Math.Abs(FHor1 - FHor2) > 0.0001)
                {
                    Result = (FResisting + FForcePassiveWedge) / (Math.Abs(FHor1 - FHor2) + Math.Abs(FHorizontalForceEarthQuacke));
                }
            }
            return Result;
        }
        /// <summary>
        /// Signed sum of the slices' horizontal quake forces; only its absolute value enters the
        /// safety factor.
        /// </summary>
        private void DetermineEarthQuackeHorizontalForce()
        {
            double horForce = 0;
            for (int i = 0; i < FNSlices; i++)
            {
                horForce = horForce + FSlices[i].HorizontalQuakeforce;
            }
            FHorizontalForceEarthQuacke = horForce;
        }
        /// <summary>
        /// Takes the passive wedge force at ZTangent from the last slice when the left phreatic
        /// level is higher. Otherwise it uses the first slice, including when the two levels are
        /// equal.
        /// </summary>
        private void DeterminePassiveWedge()
        {
            int ind = FZFreaLeft > FZFreaRight ? FNSlices - 1 : 0;
            FForcePassiveWedge = FSlices[ind].Vertical.DetermineEffectivePassiveForce(FZTangent, 1);
        }
    }
}
