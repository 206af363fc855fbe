/*
 * Holds the dimensions of an object identified by NwoId, category and type: heights H1 and H2,
 * factors N1 and N2, a length B, a step size and a maximum distance from the toe. Btotal combines
 * the five dimensions into a total width. Validate checks that width against zero and against
 * MaxDistanceFromToe, throwing NonWaterRetainingObjectException on failure. The GetDefaultValues
 * methods overwrite only the five dimensions, so MaxDistanceFromToe keeps its value and must be
 * set above the width before Validate can pass.
 */
using System;
using System.Linq;

using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Thrown by Validate; carries only a message.
    /// </summary>
    public class NonWaterRetainingObjectException : ApplicationException
    {
        public NonWaterRetainingObjectException(string message) : base(message) { }
    }

    public class NonWaterRetainingObject
    {
        public virtual string NwoId { get; set; }
        public virtual NonWaterRetainingObjectCategory Category { get; set; }
        public virtual NonWaterRetainingObjectType Type { get; set; }
        public virtual PhreaticAdaptionType PhreaticAdaption { get; set; }
        public virtual double H1 { get; set; }
        public virtual double H2 { get; set; }
        public virtual double N1 { get; set; }
        public virtual double N2 { get; set; }
        public virtual double B { get; set; }
        public virtual double StepSizeX { get; set; }
        public virtual double MaxDistanceFromToe { get; set; }

        /// <summary>
        /// Width is H1·N1 plus H2·N2 plus the other leg of a right triangle with hypotenuse B and
        /// leg H2 − H1; with H1 = 2, H2 = 5, N1 = 1, N2 = 2 and B = 5 that is 2 + 4 + 10 = 16.
        /// </summary>
        public double Btotal()
        {
            // If |H2 - H1| > B the root is NaN; every comparison with NaN is false, so Validate
            // rejects any width that is not greater than 0.
            double totalB = H1 * N1 + Math.Sqrt(B * B - Math.Pow((H2 - H1), 2)) + H2 * N2;
            return totalB;
        }

        /// <summary>
        /// No method in this class sets or reads these points.
        /// </summary>
        public GeometryPoint Point1 { get; set; }
        public GeometryPoint Point2 { get; set; }
        public GeometryPoint Point3 { get; set; }
        public GeometryPoint Point4 { get; set; }

        /// <summary>
        /// Each branch, default included, assigns the same five values (all 2), so Btotal becomes
        /// 2·2 + 2 + 2·2 = 10 whatever the type.
        /// </summary>
        public void GetDefaultValuesPerTreeType(NonWaterRetainingObjectType type)
        {
            switch (type)
            {
                case NonWaterRetainingObjectType.Oak:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
                case NonWaterRetainingObjectType.Alder:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
                case NonWaterRetainingObjectType.Poplar:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
                default:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
            }
        }

        /// <summary>
        /// As with trees, every main type and the default branch give the same values and a width
        /// of 10.
        /// </summary>
        public void GetDefaultValuesPerMainType(NonWaterRetainingObjectType type)
        {
            switch (type)
            {
                case NonWaterRetainingObjectType.GasMain:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
                case NonWaterRetainingObjectType.WaterMain:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
                default:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
            }
        }

        /// <summary>
        /// Each category sets all dimensions (a bench: all 2, 10 wide in total).
        /// </summary>
        public void GetDefaultValuesPerCategoryAndType(NonWaterRetainingObjectCategory category, NonWaterRetainingObjectType type)
        {
            // The type is ignored for Bench, and a category outside Tree, Main and Bench matches
            // no case and leaves the current dimensions unchanged.
            switch (category)
            {
                case NonWaterRetainingObjectCategory.Tree:
                    GetDefaultValuesPerTreeType(type);
                    break;
                case NonWaterRetainingObjectCategory.Main:
                    GetDefaultValuesPerMainType(type);
                    break;
                case NonWaterRetainingObjectCategory.Bench:
                    H1 = 2;
                    H2 = 2;
                    N1 = 2;
                    N2 = 2;
                    B = 2;
                    break;
            }
        }

        /// <summary>
        /// Checks run in order, so a NaN or non-positive width is reported first; the distance must
        /// exceed the width strictly, e.g. with width 10 a distance of 10 fails and 10.5 passes.
        /// </summary>
        public void Validate()
        {
            if (!(Btotal() > 0))
            {
                throw new NonWaterRetainingObjectException("NonWaterReatiningObject is invalid. Its total width is smaller than or equal to 0.");
            }
            // Btotal is recomputed here; it reads only the properties, so it gives the same value
            // as in the first check.
            if (MaxDistanceFromToe <= Btotal())
            {
                throw new NonWaterRetainingObjectException("NonWaterReatiningObject is invalid. The required maximum distance from toe is smaller than or equal to the total width.");
            }
        }
    }
}
