/*
 * Holds a geometry feature as a type plus a list of XY points, with X and Y shortcuts that read
 * and write the first point. The constructor copies the given list's entries into its own list.
 * The XY objects themselves are shared with the caller, because the setters mutate coordinates[0]
 * in place, which requires XY to be a reference type. Coordinates returns the internal list
 * itself, so callers can change it.
 */
using System.Collections.Generic;

namespace Quarovan.Standard
{
    public class Feature
    {
        /// <summary>
        /// This initializer is always replaced by the constructor's argument.
        /// </summary>
        private readonly FeatureType featureType = FeatureType.Point;
        private readonly List<XY> coordinates = new List<XY>();

        public Feature(FeatureType featureType, List<XY> coordinates)
        {
            this.featureType = featureType;
            this.coordinates.AddRange(coordinates);
        }

        public FeatureType FeatureType
        {
            get
            {
                return featureType;
            }
        }

        public List<XY> Coordinates
        {
            get
            {
                return coordinates;
            }
        }

        /// <summary>
        /// Reading X of a feature with no points gives NaN. Setting it first adds a (NaN, NaN)
        /// point, so Y stays NaN until it is set too.
        /// </summary>
        public double X
        {
            get
            {
                return coordinates.Count > 0 ? coordinates[0].X : double.NaN;
            }
            set
            {
                if (coordinates.Count == 0)
                {
                    coordinates.Add(new XY(double.NaN, double.NaN));
                }
                coordinates[0].X = value;
            }
        }

        public double Y
        {
            get
            {
                return coordinates.Count > 0 ? coordinates[0].Y : double.NaN;
            }
            set
            {
                if (coordinates.Count == 0)
                {
                    coordinates.Add(new XY(double.NaN, double.NaN));
                }
                coordinates[0].Y = value;
            }
        }
    }
}
