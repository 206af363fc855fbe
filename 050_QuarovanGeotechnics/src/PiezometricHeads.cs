/*
 * Models a named map area that carries piezometric head levels, damping factors, leakage lengths
 * and an inwards head for geotechnical checks. The four heads and two damping factors are stored
 * as the means of Stochast objects, so the same number can serve a deterministic run through a
 * plain double property or a probabilistic run through the matching Stochast property. Every
 * setter brackets its change with DataEventPublisher BeforeChange and AfterChange, and the scalar
 * head and damping setters do so only when the stored mean actually changes. Geometry lives in the
 * lazily created Outer loop, whose polygon is exposed as Points and feeds both the WKT text and
 * the static lookups that pick, from a list of areas, the one nearest a line or a point. Clone
 * copies the stochasts and scalar settings into a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;

namespace Quarovan.Geotechnics
{
    public class PiezometricHeads : IName, IGeographicString, IGeographic, IGeographicPolygon, IVisibleEnabled,
        IComparable, ICloneable
    {
        /// <summary>
        /// Property names are resolved once from lambdas and reused as the change-event keys in the
        /// scalar setters, so they stay in step with the property names if those are renamed.
        /// </summary>
        public static readonly string HeadPl1PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.HeadPl1);

        public static readonly string HeadPl2PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.HeadPl2);

        public static readonly string HeadPl3PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.HeadPl3);

        public static readonly string HeadPl4PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.HeadPl4);

        public static readonly string DampingFactorPl3PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.DampingFactorPl3);

        public static readonly string DampingFactorPl4PropertyName =
            StaticReflection.GetMemberName<PiezometricHeads>(dl => dl.DampingFactorPl4);

        /// <summary>
        /// All four leakage lengths start at this value in the constructor, and LeakageLength*
        /// declares a minimum of 1, so the default already lies in range.
        /// </summary>
        private const double DEFAULT_LEAKAGE_LENGTH = 300;

        /// <summary>
        /// Not set in the constructor, so it starts at 0, unlike the leakage lengths.
        /// </summary>
        private double headInPlLine2Inwards;
        /// <summary>
        /// Stays null until the Holes getter first reads it and creates an empty list.
        /// </summary>
        private List<IGeographicLoop> holes;

        private double leakageLengthInwardsPl3;
        private double leakageLengthInwardsPl4;
        private double leakageLengthOutwardsPl3;
        private double leakageLengthOutwardsPl4;

        private string name;
        /// <summary>
        /// Stays null until Outer or Points is first read, which creates a new GeographicLoop.
        /// </summary>
        private IGeographicLoop outer;

        /// <summary>
        /// Each stochast is deterministic with one value, which the scalar properties read and
        /// write as its Mean; damping factors start at 0.3.
        /// </summary>
        private Stochast dampingFactorPl3Stochast =
            new Stochast("DampingFactorPl3", DistributionType.Deterministic, new double[] { 0.3 });

        private Stochast dampingFactorPl4Stochast =
            new Stochast("dampingFactorPl4", DistributionType.Deterministic, new double[] { 0.3 });

        /// <summary>
        /// Heads start as NaN, so a head that is never assigned keeps NaN as its stored mean.
        /// </summary>
        private Stochast headPl1Stochast =
            new Stochast("HeadPl1", DistributionType.Deterministic, new double[] { double.NaN });

        private Stochast headPl2Stochast =
            new Stochast("HeadPl2", DistributionType.Deterministic, new double[] { double.NaN });

        private Stochast headPl3Stochast =
            new Stochast("HeadPl3", DistributionType.Deterministic, new double[] { double.NaN });

        private Stochast headPl4Stochast =
            new Stochast("HeadPl4", DistributionType.Deterministic, new double[] { double.NaN });

        /// <summary>
        /// Fixes the leakage-length defaults and an empty name, so Name.Equals in the Name setter
        /// and CompareTo work on a new object.
        /// </summary>
        public PiezometricHeads()
        {
            this.leakageLengthInwardsPl3 = DEFAULT_LEAKAGE_LENGTH;
            this.leakageLengthInwardsPl4 = DEFAULT_LEAKAGE_LENGTH;
            this.leakageLengthOutwardsPl3 = DEFAULT_LEAKAGE_LENGTH;
            this.leakageLengthOutwardsPl4 = DEFAULT_LEAKAGE_LENGTH;
            this.name = string.Empty;

            // Set owners
            foreach (Stochast st in new[]
                     {
                         this.headPl1Stochast, this.headPl2Stochast, this.headPl3Stochast, this.headPl4Stochast,
                         this.dampingFactorPl3Stochast, this.dampingFactorPl4Stochast
                     })
            {
                // Only these six initial instances get this object as Owner; the *Stochast setters
                // store whatever instance they are given without touching its Owner.
                st.Owner = this;
            }
        }

        [NotClear]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Head, type 1")]
        [Description("Head, type 1")]
        [PropertyOrder(0, 1)]
        [Mechanism(Mechanism.PipingUpliftGradient, Mechanism.Piping, Mechanism.Stability)]
        public double HeadPl1
        {
            // Hands the stored mean to TransformerManager, so the value seen here can differ from
            // HeadPl1Stochast.Mean if a transformer is registered for this property.
            get { return TransformerManager.GetTransformedValue(this, ph => ph.HeadPl1, HeadPl1Stochast.Mean); }
            set
            {
                // The incoming value is first mapped back through the transformer, and that result
                // is what is compared and stored. Because NaN != NaN is true, assigning NaN while
                // the mean is already NaN still raises both events.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.HeadPl1, value);
                if (HeadPl1Stochast.Mean != newValue)
                {
                    // BeforeChange fires while the old mean is still in place and AfterChange only
                    // after the store, so listeners can read both states; a write with an equal
                    // value raises neither.
                    DataEventPublisher.BeforeChange(this, HeadPl1PropertyName);
                    HeadPl1Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, HeadPl1PropertyName);
                }
            }
        }

        [NotClear]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Head, type 2")]
        [Description("Head, type 2")]
        [PropertyOrder(0, 2)]
        [Mechanism(Mechanism.Stability)]
        public double HeadPl2
        {
            // Same transformed read as HeadPl1, over the second head stochast.
            get { return TransformerManager.GetTransformedValue(this, ph => ph.HeadPl2, HeadPl2Stochast.Mean); }
            set
            {
                // Same transform, compare and notify sequence as HeadPl1; an unchanged value
                // raises no events.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.HeadPl2, value);
                if (HeadPl2Stochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, HeadPl2PropertyName);
                    HeadPl2Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, HeadPl2PropertyName);
                }
            }
        }

        [NotClear]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Head, type 3")]
        [Description("Head, type 3")]
        [PropertyOrder(0, 3)]
        [Mechanism(Mechanism.Piping, Mechanism.Stability)]
        public double HeadPl3
        {
            // Same transformed read as HeadPl1, over the third head stochast.
            get { return TransformerManager.GetTransformedValue(this, ph => ph.HeadPl3, HeadPl3Stochast.Mean); }
            set
            {
                // Same transform, compare and notify sequence as HeadPl1.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.HeadPl3, value);
                if (HeadPl3Stochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, HeadPl3PropertyName);
                    HeadPl3Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, HeadPl3PropertyName);
                }
            }
        }

        /// <summary>
        /// Its 0 to 1 range, both ends included, is declared by the Minimum and Maximum attributes
        /// for whatever reads them; the setter below only transforms and compares.
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F2")]
        [Label("Damping factor PL3")]
        [Description("Damping factor PL3")]
        [PropertyOrder(0, 4)]
        [Minimum(0, true)]
        [Maximum(1, true)]
        [Mechanism(Mechanism.Stability)]
        public double DampingFactorPl3
        {
            get
            {
                // The transformed mean of the damping stochast, 0.3 on a new object unless a
                // transformer changes it.
                return TransformerManager.GetTransformedValue(this, ph => ph.DampingFactorPl3,
                    DampingFactorPl3Stochast.Mean);
            }
            set
            {
                // Same transform, compare and notify sequence as the head setters, keyed by
                // DampingFactorPl3PropertyName.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.DampingFactorPl3, value);
                if (DampingFactorPl3Stochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, DampingFactorPl3PropertyName);
                    DampingFactorPl3Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, DampingFactorPl3PropertyName);
                }
            }
        }

        [NotClear]
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Head, type 4")]
        [Description("Head, type 4")]
        [PropertyOrder(0, 5)]
        [Mechanism(Mechanism.Stability)]
        public double HeadPl4
        {
            // Same transformed read as HeadPl1, over the fourth head stochast.
            get { return TransformerManager.GetTransformedValue(this, ph => ph.HeadPl4, HeadPl4Stochast.Mean); }
            set
            {
                // Same transform, compare and notify sequence as HeadPl1.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.HeadPl4, value);
                if (HeadPl4Stochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, HeadPl4PropertyName);
                    HeadPl4Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, HeadPl4PropertyName);
                }
            }
        }

        [Unit(UnitType.None)]
        [Format("F2")]
        [Label("Damping factor PL4")]
        [Description("Damping factor PL4")]
        [PropertyOrder(0, 6)]
        [Minimum(0, true)]
        [Maximum(1, true)]
        [Mechanism(Mechanism.Stability)]
        public double DampingFactorPl4
        {
            // The transformed mean of the second damping stochast, 0.3 on a new object.
            get
            {
                return TransformerManager.GetTransformedValue(this, ph => ph.DampingFactorPl4,
                    DampingFactorPl4Stochast.Mean);
            }
            set
            {
                // Same transform, compare and notify sequence as the other damping setter.
                var newValue = TransformerManager.SetTransformedValue(this, ph => ph.DampingFactorPl4, value);
                if (DampingFactorPl4Stochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, DampingFactorPl4PropertyName);
                    DampingFactorPl4Stochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, DampingFactorPl4PropertyName);
                }
            }
        }

        #region Probabilistic

        /// <summary>
        /// The Translation and AutoAssociatedProperty settings tie this stochast to HeadPl1; the
        /// scalar property reads and writes its Mean, so assigning a new stochast here changes what
        /// HeadPl1 returns.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Mechanism(Mechanism.Piping, Mechanism.Stability)]
        [Translation("HeadPl1")]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast HeadPl1Stochast
        {
            get { return this.headPl1Stochast; }

            set
            {
                // Replacing the stochast always raises events, even when the same instance is
                // assigned again, since there is no equality check here.
                DataEventPublisher.BeforeChange(this, nameof(HeadPl1Stochast));
                this.headPl1Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(HeadPl1Stochast));
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Translation("HeadPl2")]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast HeadPl2Stochast
        {
            get { return this.headPl2Stochast; }

            set
            {
                // Whole-object replacement with unconditional events, as for HeadPl1Stochast.
                DataEventPublisher.BeforeChange(this, nameof(HeadPl2Stochast));
                this.headPl2Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(HeadPl2Stochast));
            }
        }


        [Unit(UnitType.Length)]
        [Format("F2")]
        [Mechanism(Mechanism.Piping, Mechanism.Stability)]
        [Translation("HeadPl3")]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast HeadPl3Stochast
        {
            get { return this.headPl3Stochast; }

            set
            {
                // Whole-object replacement with unconditional events; HeadPl3 reads its value from
                // the new instance afterwards.
                DataEventPublisher.BeforeChange(this, nameof(HeadPl3Stochast));
                this.headPl3Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(HeadPl3Stochast));
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Translation("HeadPl4")]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast HeadPl4Stochast
        {
            get { return this.headPl4Stochast; }

            set
            {
                // Whole-object replacement with unconditional events; HeadPl4 reads its value from
                // the new instance afterwards.
                DataEventPublisher.BeforeChange(this, nameof(HeadPl4Stochast));
                this.headPl4Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(HeadPl4Stochast));
            }
        }

        [Unit(UnitType.None)]
        [Format("F2")]
        [Translation("DampingFactorPl3")]
        [Mechanism(Mechanism.Stability)]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast DampingFactorPl3Stochast
        {
            get { return this.dampingFactorPl3Stochast; }

            set
            {
                // Whole-object replacement; DampingFactorPl3 reads its value from the new instance
                // afterwards.
                DataEventPublisher.BeforeChange(this, nameof(DampingFactorPl3Stochast));
                this.dampingFactorPl3Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(DampingFactorPl3Stochast));
            }
        }

        [Unit(UnitType.None)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Translation("DampingFactorPl4")]
        [Probabilistic.Stochast(AutoAssociatedProperty = true)]
        public Stochast DampingFactorPl4Stochast
        {
            get { return this.dampingFactorPl4Stochast; }

            set
            {
                // Whole-object replacement; DampingFactorPl4 reads its value from the new instance
                // afterwards.
                DataEventPublisher.BeforeChange(this, nameof(DampingFactorPl4Stochast));
                this.dampingFactorPl4Stochast = value;
                DataEventPublisher.AfterChange(this, nameof(DampingFactorPl4Stochast));
            }
        }

        #endregion

        /// <summary>
        /// Leakage length outwards on geohydraulic model type 3
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Minimum(1, true)]
        [Clearable]
        public double LeakageLengthOutwardsPl3
        {
            get { return this.leakageLengthOutwardsPl3; }
            set
            {
                // The helper writes the field through the out parameter and takes the property
                // name from the lambda; the leakage lengths skip TransformerManager and are stored
                // as given.
                DataEventPublisherHelper.SetAndNotify2(this, out this.leakageLengthOutwardsPl3, value,
                    p => p.LeakageLengthOutwardsPl3, true, true);
            }
        }

        /// <summary>
        /// Leakage length outwards on geohydraulic model type 4
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Minimum(1, true)]
        public double LeakageLengthOutwardsPl4
        {
            get { return this.leakageLengthOutwardsPl4; }
            set
            {
                // Stored and published through the same helper call as the other leakage lengths.
                DataEventPublisherHelper.SetAndNotify2(this, out this.leakageLengthOutwardsPl4, value,
                    p => p.LeakageLengthOutwardsPl4, true, true);
            }
        }

        /// <summary>
        /// Leakage length inwards on geohydraulic model type 3
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Minimum(1, true)]
        public double LeakageLengthInwardsPl3
        {
            get { return this.leakageLengthInwardsPl3; }
            set
            {
                // Stored and published through the same helper call as the other leakage lengths.
                DataEventPublisherHelper.SetAndNotify2(this, out this.leakageLengthInwardsPl3, value,
                    p => p.LeakageLengthInwardsPl3, true, true);
            }
        }

        /// <summary>
        /// Leakage length inwards on geohydraulic model type 4
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        [Minimum(1, true)]
        public double LeakageLengthInwardsPl4
        {
            get { return this.leakageLengthInwardsPl4; }
            set
            {
                // Stored and published through the same helper call as the other leakage lengths.
                DataEventPublisherHelper.SetAndNotify2(this, out this.leakageLengthInwardsPl4, value,
                    p => p.LeakageLengthInwardsPl4, true, true);
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Mechanism(Mechanism.Stability)]
        public double HeadInPlLine2Inwards
        {
            get { return this.headInPlLine2Inwards; }

            set
            {
                // A plain stored value, without a stochast or transformer, published through the
                // same helper as the leakage lengths.
                DataEventPublisherHelper.SetAndNotify2(this, out this.headInPlLine2Inwards, value,
                    p => p.HeadInPlLine2Inwards, true, true);
            }
        }

        /// <summary>
        /// Builds polygon text from the outer ring only; Holes are not written. Points (1,2) and
        /// (3,4) give "POLYGON(1 2,3 4,", and the final Remove drops the trailing comma to give
        /// "POLYGON(1 2,3 4)". It relies on at least one point, since Remove drops whatever
        /// character the text ends with.
        /// </summary>
        public string GetWKTstring()
        {
            var s = "POLYGON(";
            // Points reads Outer, so calling this on a fresh object creates the outer loop as a
            // side effect.
            foreach (IGeographicPoint point in this.Points)
            {
                s += point.X.ToString() + " " + point.Y.ToString() + ",";
            }

            s = s.Remove(s.Length - 1) + ")";
            return s;
        }

        /// <summary>
        /// Finds the area whose outline lies nearest the given string, with the distance rule left
        /// to GeographicHelper.GetNearestString.
        /// </summary>
        public static PiezometricHeads GetNearestPiezometricHead(IGeographicString gString,
            List<PiezometricHeads> piezometricHeads)
        {
            // The copy keeps the same order as the input list, which lets the index found below
            // point straight back into piezometricHeads.
            var coordList = new List<IGeographicString>(piezometricHeads);

            var closesetString = GeographicHelper.Instance.GetNearestString(gString, coordList);
            // No Equals override exists in this class, so IndexOf matches by reference, and a
            // result not taken from coordList gives -1 and a null return.
            var index = coordList.IndexOf(closesetString);
            if ((index >= 0))
            {
                    return piezometricHeads[index];
            }

            return null;
        }

        /// <summary>
        /// Guards against a line with no points before the nearest-area search, then defers to
        /// GetNearestPiezometricHead.
        /// </summary>
        public static PiezometricHeads SnapToLine(IGeographicString line, List<PiezometricHeads> piezometricHeads)
        {
            if (line.Points.Count == 0)
            {
                throw new System.Exception("Empty dikeline found in projection of piezometeric heads");
            }

            return GetNearestPiezometricHead(line, piezometricHeads);
        }

        /// <summary>
        /// Walks the areas in order and returns the one whose outline lies closest to the point, or
        /// null when the sequence is empty.
        /// </summary>
        public static PiezometricHeads SnapToPoint(IGeographicPoint point,
            IEnumerable<PiezometricHeads> piezometricHeads)
        {
            // Distances are kept squared, so no square root is taken and comparisons still order
            // correctly.
            var minDist = double.MaxValue;
            PiezometricHeads closest = null;

            // Evaluate differences quadratically to be consistent with the function 'GeographicHelper.GetNearestCoordinatesOnGeographicString':

            // The searching is consided to be terminated when one of the distances lower then this threshhold.
            const double exitThreshold = 1;

            // Search closest polygon
            foreach (var pl in piezometricHeads)
            {
                // Nearest position on this area's outline to the query point, computed by
                // GeographicHelper.
                var nearestPoint =
                    GeographicHelper.Instance.GetNearestCoordinatesOnGeographicString(pl, point.X, point.Y);
                var diffX = nearestPoint.X - point.X;
                var diffY = nearestPoint.Y - point.Y;
                // Squared distance, e.g. offsets 0.6 and 0.7 give 0.36 + 0.49 = 0.85.
                var dist = diffX * diffX + diffY * diffY;
                // A strict less-than keeps the earlier area on a tie, so input order decides equal
                // candidates.
                if (dist < minDist)
                {
                    // closer hit
                    minDist = dist;
                    closest = pl;
                    // The threshold is compared with the squared distance, so it means a true
                    // distance under 1 unit; with 0.85 from the example the loop stops at once and
                    // later areas are never checked, even if closer.
                    if (dist < exitThreshold)
                    {
                        break;
                    }
                }
            }

            return closest;
        }

        /// <summary>
        /// Returns the name, an empty string on a new object.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }

        #region ICloneable Members

        /// <summary>
        /// The new object already owns six stochasts from its constructor, so values are copied
        /// into them with Assign rather than sharing this object's instances, which keeps the
        /// clone's stochasts separate from the source's.
        /// </summary>
        public object Clone()
        {
            var phl = new PiezometricHeads();
            // Stochasts
            phl.headPl1Stochast.Assign(this.headPl1Stochast);
            phl.headPl2Stochast.Assign(this.headPl2Stochast);
            phl.headPl3Stochast.Assign(this.headPl3Stochast);
            phl.headPl4Stochast.Assign(this.headPl4Stochast);
            phl.dampingFactorPl3Stochast.Assign(this.dampingFactorPl3Stochast);
            phl.dampingFactorPl4Stochast.Assign(this.dampingFactorPl4Stochast);

            // Other properties
            phl.name = this.name;
            phl.headInPlLine2Inwards = headInPlLine2Inwards;

            phl.leakageLengthInwardsPl3 = this.leakageLengthInwardsPl3;
            phl.leakageLengthInwardsPl4 = this.leakageLengthInwardsPl4;
            phl.leakageLengthOutwardsPl3 = this.leakageLengthOutwardsPl3;
            phl.leakageLengthOutwardsPl4 = this.leakageLengthOutwardsPl4;

            // Outer, and therefore Points, and Holes are not copied; the clone builds its own
            // empty geometry on first access.
            return phl;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders areas by name with invariant-culture comparison, so sorting a list of them gives
        /// alphabetical order.
        /// </summary>
        public int CompareTo(object obj)
        {
            var pl = obj as PiezometricHeads;

            if (pl != null)
            {
                return string.Compare(this.name, pl.name, StringComparison.InvariantCulture);
            }

            // Null or any other type compares as smaller, so this returns -1 whatever obj is, as
            // long as it is not a PiezometricHeads.
            return -1;
        }

        #endregion

        #region IVisibleEnabled Members

        /// <summary>
        /// Method to get that property from the class that need to be visible
        /// </summary>
        public bool IsVisible(string property)
        {
            // Stochast properties are shown only in the reliability view. For example,
            // HeadPl1Stochast with IsReliability false returns false here.
            if (property.EndsWith(@"Stochast") && !ReliabilityView.IsReliability)
            {
                return false;
            }
            else
            {
                // The prefix test also catches HeadInPlLine2Inwards, so it too is hidden in
                // reliability mode outside design.
                if (property.StartsWith(@"Head") || property.StartsWith(@"DampingFactor"))
                {
                    // In reliability mode without design, the scalar head and damping properties
                    // are hidden and only their stochast forms remain; HeadPl1 then returns false.
                    if (!property.EndsWith(@"Stochast") && ReliabilityView.IsReliability &&
                        !ReliabilityView.IsDesign)
                    {
                        return false;
                    }
                }
            }

            // Anything not hidden above is left to the mechanism filter, which uses this type's
            // Mechanism attributes.
            return MechanismSupport.IsMechanismVisible(typeof(PiezometricHeads), property);
        }

        public bool IsEnabled(string property)
        {
            // Every property is reported as editable; visibility alone controls what appears.
            return true;
        }

        #endregion

        #region IGeographic Members

        [Browsable(false)]
        public List<IGeographicLoop> Holes
        {
            get
            {
                // Created on first read, so callers never get null even after the setter stored
                // null.
                if (this.holes == null)
                {
                    this.holes = new List<IGeographicLoop>();
                }

                return this.holes;
            }
            set
            {
                // Replacing the list raises events; changes made to the list returned by the
                // getter do not.
                DataEventPublisher.BeforeChange(this, nameof(Holes));
                this.holes = value;
                DataEventPublisher.AfterChange(this, nameof(Holes));
            }
        }

        [Browsable(false)]
        public IGeographicLoop Outer
        {
            get
            {
                // Lazily created like Holes, so Points can always read Outer.Polygon.
                if (this.outer == null)
                {
                    this.outer = new GeographicLoop();
                }

                return this.outer;
            }
            set
            {
                // Replacing the whole loop raises Outer events; changes made through the Points
                // setter raise Points events instead.
                DataEventPublisher.BeforeChange(this, nameof(Outer));
                this.outer = value;
                DataEventPublisher.AfterChange(this, nameof(Outer));
            }
        }

        #endregion

        #region IName Members

        [Label("Name")]
        [Description("Name")]
        [PropertyOrder(0, 0)]
        public string Name
        {
            get { return this.name; }
            set
            {
                // string.Equals is ordinal and case-sensitive, so "Area" to "area" counts as a
                // change and raises both events.
                if (!this.name.Equals(value))
                {
                    DataEventPublisher.BeforeChange(this, "Name");
                    this.name = value;
                    DataEventPublisher.AfterChange(this, "Name");
                }
            }
        }

        #endregion

        #region Piezometric Heads in Polygon

        [Browsable(false)]
        [XmlIgnore]
        public IList<IGeographicPoint> Points
        {
            // Points is just the outer ring's polygon, so reading it also creates Outer on first
            // use.
            get { return this.Outer.Polygon; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Points));
                // Swaps the polygon on the existing outer loop and publishes the change under
                // Points rather than Outer.
                this.Outer.Polygon = value;
                DataEventPublisher.AfterChange(this, nameof(Points));
            }
        }

        #endregion
    }
}
