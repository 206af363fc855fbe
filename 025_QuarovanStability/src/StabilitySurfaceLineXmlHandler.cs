/*
 * Converts stability data read from XML into the current surface line model. While reading, Handle
 * turns a stored SurfaceLine into a new SurfaceLine2 and attaches it to a StabilityModel and all
 * its uniform loads, or to one UniformLoad. It also appends a stored preconsolidation stress list
 * to the model's soil profile. Afterwards Upgrade walks the loaded objects, fills empty surface
 * lines of dike location infos from their model, and for each StabilityModel rebuilds the surface
 * line geometry when characteristic points lie in it, then drops characteristic points of type
 * None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Stability
{
    public class StabilitySurfaceLineXmlHandler : IXmlHandler
    {
        /// <summary>
        /// True only for the two property names on StabilityModel or UniformLoad; for example,
        /// (UniformLoad, "PreConsolidationStressList") passes here although Handle does nothing
        /// with a list on a load.
        /// </summary>
        public bool CanHandle(Type type, string property)
        {
            return (type == typeof (StabilityModel) || type == typeof(UniformLoad)) &&
                    (property == "SurfaceLine" || property == "PreConsolidationStressList");
        }

        public bool CanHandle(Type type)
        {
            return type == typeof(StabilityModel);
        }

        /// <summary>
        /// The type argument is ignored; only the property name picks the type the stored value
        /// has, and any other name gives null.
        /// </summary>
        public Type GetFormerPropertyType(Type type, string property)
        {
            switch (property)
            {
                case "SurfaceLine":
                    return typeof(SurfaceLine);
                case "PreConsolidationStressList":
                    return typeof(List<PreConsolidationStress>);
                default:
                    return null;
            }
        }

        public void Handle(object target, string property, object value, object[] objects)
        {
            // Other targets or property names fall through and are left untouched.
            if (target is StabilityModel || target is UniformLoad)
            {
                if (property == "SurfaceLine" || property == "PreConsolidationStressList")
                {
                    if (value is SurfaceLine)
                    {
                        var surfaceLine = (SurfaceLine) value;
                        // The new line starts with the old one's name and metadata but no points,
                        // so points and characteristic points are copied in next, geometry first.
                        var newSurfaceLine = CreateSurfaceLine(surfaceLine, false);
                        foreach (var point in surfaceLine.Points)
                        {
                            newSurfaceLine.Geometry.Points.Add(point);
                        }
                        // Entries with a null point or the None type are skipped, so they never
                        // reach the new line.
                        foreach (var characteristicPoint in surfaceLine.CharacteristicPoints.Where(kvp => kvp.Value != null && kvp.Key != CharacteristicPointType.None))
                        {
                            newSurfaceLine.AddCharacteristicPoint(characteristicPoint.Value,characteristicPoint.Key);
                        }
                        if (target is StabilityModel)
                        {
                            var stabilityModel = (StabilityModel)target;
                            // Every load of the model that does not already hold the new instance
                            // has its old line disposed and is pointed at the new one, so the
                            // model and all its loads end up sharing one SurfaceLine2.
                            foreach (var uniformLoad in stabilityModel.UniformLoads.Where(ul => !ReferenceEquals(ul.SurfaceLine2, newSurfaceLine)))
                            {
                                if (uniformLoad.SurfaceLine2 != null)
                                {
                                    uniformLoad.SurfaceLine2.Dispose();
                                }
                                uniformLoad.SurfaceLine2 = newSurfaceLine;
                            }
                            stabilityModel.SurfaceLine2 = newSurfaceLine;
                            // Returning here keeps the UniformLoad branch below from running for a
                            // model target.
                            return;
                        }
                        if (target is UniformLoad)
                        {
                            var uniformLoad = (UniformLoad) target;
                            uniformLoad.SurfaceLine2 = newSurfaceLine;
                            return;
                        }
                    }
                    else if (value is List<PreConsolidationStress>)
                    {
                        var list = (List<PreConsolidationStress>) value;
                        if (target is StabilityModel)
                        {
                            var stabilityModel = (StabilityModel) target;
                            // The stored stresses are appended, so entries already in the profile
                            // stay ahead of them; for a UniformLoad target a list is dropped.
                            stabilityModel.SoilProfile.PreconsolidationStresses.AddRange(list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing; the conversion work sits in Handle and Upgrade.
        /// </summary>
        public void HandleObject(object target, object value)
        {
        }

        public void SetVersion(string version)
        {
        }

        public void Upgrade(object[] target)
        {
            foreach (var o in target)
            {
                if (o is StabilityDikeLocationInfo)
                {
                    var stabilityDikeLocationInfo = (StabilityDikeLocationInfo) o;
                    // SchematizedSurfaceLine and SurfaceLine are dereferenced below, so both must
                    // be non-null once the model and its SurfaceLine2 exist.
                    if (stabilityDikeLocationInfo.StabilityModel != null && stabilityDikeLocationInfo.StabilityModel.SurfaceLine2 != null)
                    {
                        if (stabilityDikeLocationInfo.SchematizedSurfaceLine.Geometry.Points.Count == 0)
                        {
                            // An empty schematized line is replaced by the model's own
                            // SurfaceLine2 object, so both then refer to the same instance.
                            stabilityDikeLocationInfo.SchematizedSurfaceLine = stabilityDikeLocationInfo.StabilityModel.SurfaceLine2;
                        }

                        if (stabilityDikeLocationInfo.SurfaceLine.Points.Count == 0)
                        {
                            // An empty plain surface line takes the geometry of that same
                            // SurfaceLine2, again by reference.
                            stabilityDikeLocationInfo.SurfaceLine = stabilityDikeLocationInfo.StabilityModel.SurfaceLine2.Geometry;
                        }
                    }
                }
                if (o is StabilityModel)
                {
                    var stabilityModel = (StabilityModel) o;
                    // SurfaceLine2 is read without a null check here, so every StabilityModel
                    // passed to Upgrade must have one.
                    if (RequiresConversion(stabilityModel.SurfaceLine2))
                    {
                        UpdateSurfaceLine(stabilityModel.SurfaceLine2, stabilityModel);
                    }
                    RemoveCharacteristicNoneType(stabilityModel.SurfaceLine2);
                }
            }
        }

        private static bool RequiresConversion(SurfaceLine2 surfaceLine2)
        {
            // Returns true at the first characteristic point whose GeometryPoint is found in the
            // geometry's point list by Contains; no characteristic points gives false.
            foreach (var characteristicPoint in surfaceLine2.CharacteristicPoints)
            {
                if (surfaceLine2.Geometry.Points.Contains(characteristicPoint.GeometryPoint))
                {
                    return true;
                }
            }
            return false;
        }

        private static void UpdateSurfaceLine(SurfaceLine2 surfaceLine2, StabilityModel model)
        {
            // The characteristic points are copied into an array first so they can be re-added
            // after the geometry is cleared without enumerating the collection being added to.
            var points = surfaceLine2.CharacteristicPoints.ToArray();
            surfaceLine2.CharacteristicPoints.GeometryMustContainPoint = false;
            surfaceLine2.Geometry.Points.Clear();
            // The geometry is refilled from the points of the model's GeometryData surface line,
            // replacing whatever it held.
            surfaceLine2.Geometry.Points.AddRange(model.GeometryData.SurfaceLine.Points);
            foreach (var characteristicPoint in points)
            {
                // Each point is re-added as a clone of its former GeometryPoint with the same
                // characteristic type.
                surfaceLine2.AddCharacteristicPoint((GeometryPoint)characteristicPoint.GeometryPoint.Clone(), characteristicPoint.CharacteristicPointType);
            }
        }

        /// <summary>
        /// Only the name, the time fields, latitude angle, offset and OriginalXy are copied; the
        /// caller must add the geometry points and characteristic points itself.
        /// </summary>
        private static SurfaceLine2 CreateSurfaceLine(BaseSurfaceLine value, bool geometryMustContainPoint)
        {
            var newSurfaceLine = new SurfaceLine2
            {
                Name = value.Name,
                CharacteristicPoints = { GeometryMustContainPoint = geometryMustContainPoint },
                Geometry = new LocalizedGeometryPointString
                {
                    FromTime = value.FromTime,
                    UntilTime = value.UntilTime,
                    IsTimeDependent = value.IsTimeDependent,
                    LatitudeAngle = value.LatitudeAngle,
                    Offset = value.Offset,
                    OriginalXy = value.OriginalXy
                }
            };
            return newSurfaceLine;
        }

        private void RemoveCharacteristicNoneType(SurfaceLine2 surfaceLine2)
        {
            // Iterates over an array copy because removing from the live collection while
            // enumerating it could throw.
            foreach (var characteristicPoint in surfaceLine2.CharacteristicPoints.ToArray())
            {
                if (characteristicPoint.CharacteristicPointType == CharacteristicPointType.None)
                {
                    surfaceLine2.CharacteristicPoints.Remove(characteristicPoint);
                }
            }
        }
    }
}
