/*
 * Empty NUnit test fixture with no tests, declared in Quarovan.Dam.Tests.
 */
using Quarovan.Dam.Data;
using Quarovan.MStab.IO.Classic;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class MGeobaseDBTest
    {
    }
}
