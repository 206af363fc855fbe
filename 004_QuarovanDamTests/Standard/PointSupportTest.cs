using System.Collections.Generic;
using NUnit.Framework;
using Quarovan.Standard;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class PointSupportTest
    {
        /// <summary>
        /// A square run up, right and down again (y pointing up) turns clockwise.
        /// </summary>
        [Test]
        public void SquareRunUpRightAndDownIsClockwise()
        {
            var square = new List<IPoint2D> { new XY(0, 0), new XY(0, 1), new XY(1, 1), new XY(1, 0) };
            Assert.AreEqual(Clockwise.IsClockwise, PointSupport.IsClockWise(square));
        }
    }
}
