/*
 * Tests of the XML serializer and deserializer with the Container test graph. They cover a round
 * trip that keeps one object referenced twice, omission of a NaN marked with XmlOmit, reading a
 * former enum name, and float text under a culture that writes decimals with a comma. The thread
 * culture is global state and is restored in finally.
 */
using System.Globalization;
using System.Threading;
using NUnit.Framework;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class XmlSerializerTest
    {
        [Test]
        public void ObjectGraphIsReadBackWithSharedReferences()
        {
            var first = new ObservedItem { Name = "first", Value = 1.5 };
            // first is both Selected and Items[0], so the graph holds one object under two
            // references.
            var container = new Container { Name = "c", Kind = ItemKind.Second, Selected = first };
            container.Items.Add(first);
            container.Items.Add(new ObservedItem { Name = "second", Value = -2 });

            string xml;
            using (var serializer = new XmlSerializer())
            {
                xml = serializer.SerializeToString(container);
            }
            var copy = new XmlDeserializer().XmlDeserializeFromString<Container>(xml);

            Assert.AreEqual("c", copy.Name);
            Assert.AreEqual(ItemKind.Second, copy.Kind);
            // Level was never set, so it stays NaN after reading.
            Assert.IsNaN(copy.Level);
            Assert.AreEqual(2, copy.Items.Count);
            Assert.AreEqual(1.5, copy.Items[0].Value);
            Assert.AreEqual(-2.0, copy.Items[1].Value);
            // The selected item is the same object as the first item, not a copy.
            Assert.AreSame(copy.Items[0], copy.Selected);
        }

        [Test]
        public void OmittedValueAndFormerEnumNameAreHandled()
        {
            var xml = new XmlSerializer().SerializeToString(new Container { Name = "c" });
            // Level holds NaN, the value XmlOmit leaves out.
            StringAssert.DoesNotContain("Level", xml);

            // A new Container has Kind First, so its XML holds Kind="First". Rewriting it to "Old"
            // stands for a file that uses the former name.
            var old = xml.Replace("Kind=\"First\"", "Kind=\"Old\"");
            Assert.AreEqual(ItemKind.Second, new XmlDeserializer().XmlDeserializeFromString<Container>(old).Kind);
        }

        [Test]
        public void FloatIsReadBackAsWrittenUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The nl-NL culture writes 1.5 as "1,5", so the text must read back as written
                // under this culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("nl-NL");
                var text = XmlStringParser.GetText(1.5f, null);
                Assert.AreEqual(1.5f, XmlStringParser.Parse(typeof(float), text));
            }
            finally
            {
                // Restoring the thread culture in finally keeps nl-NL from reaching later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
