/*
 * Checks that Location, Dike, WaterBoard, DamProjectData, DamProjectCalculationSpecification and
 * DamProject do not leak. Each test hands MonitorMemoryLeakage from MemoryLeakTestBase a type and,
 * for all but the calculation specification, a GetMonitoredChildren overload. Each overload fills
 * the parent it is given with child objects and returns the ones to be watched. The overloads call
 * each other down the object tree: DamProject goes to its DamProjectData, which goes to its
 * WaterBoard, which builds a Dike, which builds a Location. A test on a higher type therefore also
 * attaches the lower types' children.
 */
using System.Collections.Generic;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Standard.TestUtils;

namespace Quarovan.Dam.Tests.Memoryleaks
{
    public class DamMemoryLeakTests : MemoryLeakTestBase
    {
        [Test]
        public void Location_ShouldNotLeak()
        {
            MonitorMemoryLeakage<Location>(GetMonitoredChildren);
        }

        private IEnumerable<object> GetMonitoredChildren(Location location)
        {
            var childrenToMonitor = new List<object>();
            // The surface line gets an empty point string as geometry and has
            // GeometryMustContainPoint turned on before its one characteristic point is added, so
            // it carries state before it is attached to the location.
            var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                }
            };
            surfaceLine.AddCharacteristicPoint(new Quarovan.Geometry.GeometryPoint(1.1,0,2.2), CharacteristicPointType.None);
            
            // Assigning the surface line makes the location reference it, and the surface line is
            // also returned so it is watched in its own right.
            location.LocalXZSurfaceLine2 = surfaceLine;

            childrenToMonitor.Add(surfaceLine);

            return childrenToMonitor;
        }

        [Test]
        public void Dike_ShouldNotLeak()
        {
            MonitorMemoryLeakage<Dike>(GetMonitoredChildren);
        }
        private IEnumerable<object> GetMonitoredChildren(Dike dike)
        {
            var childrenToMonitor = new List<object>();

            var geometryPointString = new LocalizedGeometryPointString();
            var surfaceLine = new SurfaceLine2
            {
                Geometry = geometryPointString,
                CharacteristicPoints = {GeometryMustContainPoint = true}
            };
            // One point is registered under both DikeTopAtPolder and DikeTopAtRiver.
            surfaceLine.AddCharacteristicPoint(new Quarovan.Geometry.GeometryPoint(1.1, 0, 2.2), CharacteristicPointType.DikeTopAtPolder, CharacteristicPointType.DikeTopAtRiver);
            childrenToMonitor.Add(surfaceLine);

            dike.SurfaceLines2.Add(surfaceLine);


            var location = new Location();
            childrenToMonitor.Add(location);
            // The returned list is not used here; the call is made so the new location gets its
            // surface line before it joins the dike.
            GetMonitoredChildren(location);

            dike.Locations.Add(location);
            return childrenToMonitor;
        }

        [Test]
        public void WaterBoard_ShouldNotLeak()
        {
            MonitorMemoryLeakage<WaterBoard>(GetMonitoredChildren);
        }
        private IEnumerable<object> GetMonitoredChildren(WaterBoard waterBoard)
        {
            var childrenToMonitor = new List<object>();

            var dike = new Dike();
            childrenToMonitor.Add(dike);
            // This builds the dike's surface line and location before the dike is added to the
            // water board.
            GetMonitoredChildren(dike);

            waterBoard.Dikes.Add(dike);
            
            return childrenToMonitor;
        }

        [Test]
        public void DamProjectData_ShouldNotLeak()
        {
            MonitorMemoryLeakage<DamProjectData>(GetMonitoredChildren);
        }

        private IEnumerable<object> GetMonitoredChildren(DamProjectData projectData)
        {
            var childrenToMonitor = new List<object>();

            // The water board already held by the project data is the one filled, not a new one,
            // so the children hang off DamProjectData's own object.
            childrenToMonitor.Add(projectData.WaterBoard);
            GetMonitoredChildren(projectData.WaterBoard);

            // The calculation specification is watched but is given no children.
            childrenToMonitor.Add(projectData.DamProjectCalculationSpecification);

            return childrenToMonitor;
        }

        [Test]
        public void DamProjectCalculationSpecification_ShouldNotLeak()
        {
            MonitorMemoryLeakage<DamProjectCalculationSpecification>();
        }

        [Test]
        public void DamProject_ShouldNotLeak()
        {
            MonitorMemoryLeakage<DamProject>(GetMonitoredChildren);
        }

        private IEnumerable<object> GetMonitoredChildren(DamProject damProject)
        {
            var childrenToMonitor = new List<object>();

            childrenToMonitor.Add(damProject.DamProjectData);
            GetMonitoredChildren(damProject.DamProjectData);

            return childrenToMonitor;
        }
    }
}
