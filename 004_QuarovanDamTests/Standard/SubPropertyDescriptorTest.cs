/*
 * Checks that a sub-property descriptor takes its Order from the first rank of PropertyOrder.
 */
using NUnit.Framework;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using SubPropertyDescriptor = Quarovan.Standard.Reflection.SubPropertyDescriptor;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class SubPropertyDescriptorTest
    {
        private class OrderedObject : PropertyObject
        {
            /// <summary>
            /// The ranks differ, so the assertion shows which one Order takes.
            /// </summary>
            [PropertyOrder(3, 1)]
            public double Value { get; set; }
        }

        [Test]
        public void OrderIsThePrimaryRankOfThePropertyOrderAttribute()
        {
            Assert.AreEqual(3, new SubPropertyDescriptor(new OrderedObject(), "Value").Order);
        }
    }
}
