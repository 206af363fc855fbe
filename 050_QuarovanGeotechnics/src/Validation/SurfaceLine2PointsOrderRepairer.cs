/*
 * Repairs the ordering errors that SurfaceLine2Validator reports, choosing the repair by the
 * property name and repair id stored in each validation result. The geometry repair sorts points,
 * drops non-ascending ones and resyncs characteristic points with events suppressed, then
 * publishes one after-change. The characteristic-point repair pushes X values forward so each one
 * is strictly greater than the one before. Any other subject, property or id throws
 * NotImplementedException in both Repair and GetRepairDescription.
 */
using System;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Validation
{
    public class SurfaceLine2PointsOrderRepairer : IRepairer
    {
        /// <summary>
        /// The validator passes these ids with its results; Repair and GetRepairDescription compare
        /// against them to pick the action or text.
        /// </summary>
        public static string RepairGeometryID
        {
            get
            {
                return "Repair_surfaceline_geometry";
            }
        }

        public static string RepairCharacteristicPointsID
        {
            get
            {
                return "Repair_surfaceline_characteristicpoints";
            }
        }

        public void Repair(object subject, string property, string id)
        {
            SurfaceLine2 surfaceline = subject as SurfaceLine2;
            if (surfaceline != null)
            {
                if (property == StaticReflection.GetMemberName(surfaceline, (SurfaceLine2 sl) => sl.Geometry)
                    && id == RepairGeometryID)
                {
                    // Running the three steps without events keeps listeners from seeing
                    // intermediate states; the single AfterChange below reports the final result.
                    // Sorting comes before removing non-ascending points, and characteristic
                    // points are resynced only once the geometry is final.
                    DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                    {
                        surfaceline.Geometry.SortPointsByXAscending();
                        surfaceline.Geometry.RemoveNonAscendingPointsOnSurfaceLine();
                        surfaceline.SynchronizeCharacteristicPointsAfterGeometryCleanup();
                    });
                    DataEventPublisher.AfterChange(surfaceline);
                    return;
                }
                if (property == StaticReflection.GetMemberName(surfaceline, (SurfaceLine2 sl) => sl.CharacteristicPoints)
                    && id == RepairCharacteristicPointsID)
                {
                    CharacteristicPoint[] characteristicPoints = surfaceline.GetCharacteristicPointsRequiringAscendingX().ToArray();
                    // Each point is compared with the already adjusted previous X, so shifts
                    // cascade: X values 5.0, 4.0, 4.0 become 5.0, 5.01, 5.02. The 0.01 step is
                    // well above the validator's 0.0005 threshold, so the adjusted points then
                    // pass its check.
                    for(int i = 1; i < characteristicPoints.Length; i++)
                    {
                        if (characteristicPoints[i].X <= characteristicPoints[i-1].X)
                        {
                            characteristicPoints[i].X = characteristicPoints[i-1].X + 0.01;
                        }
                    }
                    return;
                }
            }
            throw new NotImplementedException();
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            if (subject is SurfaceLine2)
            {
                if (property == StaticReflection.GetMemberName<SurfaceLine2>(sl => sl.Geometry)
                    && id == RepairGeometryID)
                {
                    return this.Translate("MakeSurfacePointsAscending");
                }
                if (property == StaticReflection.GetMemberName<SurfaceLine2>(sl => sl.CharacteristicPoints)
                    && id == RepairCharacteristicPointsID)
                {
                    return this.Translate("MakeCharPointsAscending");
                }
            }
            throw new NotImplementedException();
        }
    }
}
