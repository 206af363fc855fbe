/*
 * Holds a triangular water mesh of points and elements and answers pore pressure queries by
 * finding the element that contains a point and interpolating inside it. It also reports
 * validation errors for empty lists or for elements without area. Queries scan MeshElements in
 * list order, so the lists should be filled before any lookup. Intersection levels along a
 * vertical line at x are handed to WaterMeshModelHelper.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.WaterMesh
{
    public class WaterMeshModel
    {
        public HeadLine MeshPhreaticLine { get; set; }

        #region Accuracy

        /// <summary>
        /// Default tolerance for element lookup: a query within this distance of an element node in
        /// both X and Z counts as inside that element.
        /// </summary>
        public const double MeshAccuracy = 0.0005;

        #endregion Accuracy

        public WaterMeshModel()
        {
            // Both lists start empty, so ValidateMesh reports the two empty-mesh errors until they
            // are filled.
            MeshPoints = new List<WaterMeshPoint>();
            MeshElements = new List<WaterMeshElement>();
        }

        public double UnitWeightWater { get; set; }

        public List<WaterMeshPoint> MeshPoints { get; set; }
        public List<WaterMeshElement> MeshElements { get; set; }

        /// <summary>
        /// Get a pore pressure at a specific target x, z location
        /// </summary>
        public double GetTotalPorePressureAt(double x, double z, double accuracy = MeshAccuracy)
        {
            // Stays 0 when no element contains the point, so a point outside the mesh reads the
            // same as a real zero pressure.
            var pressure = 0.0;

            var element = GetElementAt(x, z, accuracy);
            if (element != null)
            {
                pressure = element.GetTotalPorePressureAt(x, z);
            }

            return pressure;
        }

        public WaterMeshElement GetElementAt(double x, double z, double accuracy = MeshAccuracy)
        {
            // The first element in list order that contains the point wins, so a point on an edge
            // shared by two elements is answered by the earlier one.
            for (var i = 0; i < MeshElements.Count; i++)
            {
                if (MeshElements[i].IsPointInElement(x, z, accuracy))
                {
                    return MeshElements[i];
                }
            }

            return null;
        }

        public ValidationResult[] ValidateMesh()
        {
            var validationResults = new List<ValidationResult>();

            if (MeshPoints.Count <= 0)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                    "The water mesh model has no points.", this, nameof(MeshPoints), "NoWaterMeshModelPoints"));
            }

            if (MeshElements.Count <= 0)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                    "The water mesh model has no elements.", this, nameof(MeshElements), "NoWaterMeshModelElements"));
            }

            // Each element without area adds its own error, tagged with its list index.
            for (var i = 0; i < MeshElements.Count; i++)
            {
                if (!MeshElements[i].HasArea())
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error,
                        "The water mesh model contains an invalid element at index " + i + ".", this,
                        nameof(MeshElements), "InvalidWaterMeshModelElement"));
                }
            }

            return validationResults.ToArray();
        }

        public List<double> DetermineIntersectionLevels(double x)
        {
            return WaterMeshModelHelper.DetermineIntersectionLevels(x, MeshElements);
        }
    }
}
