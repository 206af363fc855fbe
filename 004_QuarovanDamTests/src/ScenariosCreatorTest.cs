/*
 * Declares an NUnit test fixture class that contains no test methods.
 */
namespace Quarovan.Dam.Tests
{
    using NUnit.Framework;
    using Quarovan.Dam.Forms;
    using Quarovan.Dam.Data;
    using Quarovan.Geometry;

    [TestFixture]
    public class ScenariosCreatorTest
    {
    }
}
