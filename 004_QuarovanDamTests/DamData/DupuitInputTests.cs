using System.IO;
using NUnit.Framework;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class DupuitInputTests
    {
        [Test]
        public void BoundaryLevelIsInterpolatedAndLevelBeyondItsEnds()
        {
            // Boundary (0, 0) - (10, 5) - (20, 5): at x 5 halfway up the slope, 2.5; before and
            // after the line the level of its end points; lowest level 0.
            var line = new Geometry2DBoundaryLine();
            line.Points.Add(new Geometry2DPoint { X = 0, Z = 0 });
            line.Points.Add(new Geometry2DPoint { X = 10, Z = 5 });
            line.Points.Add(new Geometry2DPoint { X = 20, Z = 5 });
            Assert.AreEqual(2.5, line.ZFromX(5), 1e-9);
            Assert.AreEqual(0, line.ZFromX(-1), 1e-9);
            Assert.AreEqual(5, line.ZFromX(25), 1e-9);
            Assert.AreEqual(0, line.MinZ(), 1e-9);
        }

        [Test]
        public void CalculationWithoutInputFilesIsRefused()
        {
            // The program file exists (an empty temporary file); the project has no input files.
            var program = Path.GetTempFileName();
            try
            {
                var calculator = new DupuitCalculator(program);
                Assert.Throws<DupuitCalculatorException>(() => calculator.Calculate(Path.Combine(Path.GetTempPath(), "NoDupuitProject")));
            }
            finally
            {
                File.Delete(program);
            }
        }

        [Test]
        public void SoilGeometryWithoutProfileOrNameHasNoType()
        {
            Assert.Throws<SoilGeometryException>(() => { var type = new SoilGeometry(null, null).SoilGeometryType; });
            Assert.AreEqual(SoilGeometryType.SoilGeometry2D, new SoilGeometry(null, "Geometry2D.sti").SoilGeometryType);
        }
    }
}
