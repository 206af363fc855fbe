/*
 * Tests of the calculation-parameters assembler. Each test builds an XDocument in the namespace
 * below, checks it with ValidateSchema, which returns false and a message when the document breaks
 * the schema, and then, for valid documents, turns it into a CalculationParameters object with
 * CreateDomainObject. The tests cover refusal of unknown values and elements, properties left null
 * when their elements are left out, and the MStab options read from child elements. The last test
 * shows that LoadFromFile refuses a file name of only white space before reading anything.
 */
using System;
using System.Xml.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class CalculationParametersTests
    {
        /// <summary>
        /// Every element the tests build is in this namespace, so that its qualified name matches
        /// what the assembler's schema declares.
        /// </summary>
        private static readonly XNamespace ns = "http://quarovan.nl/2012/CalculationParameters";

        [Test]
        public void SchemaRefusesUnknownValuesAndElements()
        {
            // A model the stability calculation does not know, and an element the schema does not
            // define, are both refused with a message.
            var assembler = new CalculationParametersAssembler();
            // The same variable takes both messages: as an out argument it is assigned anew by
            // each ValidateSchema call.
            string message;
            var unknownModel = new XDocument(new XElement(ns + "CalculationParameters",
                new XElement(ns + "MStabParameters", new XAttribute("Model", "Janbu"))));
            Assert.IsFalse(assembler.ValidateSchema(unknownModel, out message));
            Assert.IsNotEmpty(message);
            var unknownElement = new XDocument(new XElement(ns + "CalculationParameters", new XElement(ns + "Piping")));
            Assert.IsFalse(assembler.ValidateSchema(unknownElement, out message));
            Assert.IsNotEmpty(message);
        }

        [Test]
        public void LeftOutElementsLeaveTheirParametersUnset()
        {
            // Only the paths: no modules, no MStab parameters, so all projects count as calculated
            // at once (CalculateAllAtOnce is true without MStab parameters).
            var document = new XDocument(new XElement(ns + "CalculationParameters",
                new XAttribute("WorkingPath", "Work"), new XAttribute("StabilityExePath", "Stability.exe")));
            var assembler = new CalculationParametersAssembler();
            string message;
            // Passing the message as the assertion text makes a failed validation show the
            // schema's reason.
            Assert.IsTrue(assembler.ValidateSchema(document, out message), message);
            // Only attributes of the root are given, so the properties of the child elements that
            // are left out are expected to stay null.
            var parameters = assembler.CreateDomainObject(document);
            Assert.AreEqual("Work", parameters.WorkingPath);
            Assert.AreEqual("Stability.exe", parameters.StabilityExePath);
            Assert.IsNull(parameters.PipingWorkingPath);
            Assert.IsNull(parameters.CalculationModules);
            Assert.IsNull(parameters.MStabParameters);
            Assert.IsTrue(parameters.CalculateAllAtOnce);
        }

        [Test]
        public void MStabOptionsAreReadFromTheirElements()
        {
            // The geometry and calculation options are child elements of MStabParameters.
            var document = new XDocument(new XElement(ns + "CalculationParameters",
                new XElement(ns + "MStabParameters", new XAttribute("Model", "UpliftVan"),
                    new XElement(ns + "GeometryCreationOptions", new XAttribute("SoilGeometryType", "SoilGeometry2D"),
                                 new XAttribute("XOffsetSoilGeometry2DOrigin", "-12.5")),
                    new XElement(ns + "CalculationOptions", new XAttribute("ZonesType", "ForbiddenZone")))));
            var assembler = new CalculationParametersAssembler();
            string message;
            Assert.IsTrue(assembler.ValidateSchema(document, out message), message);
            var parameters = assembler.CreateDomainObject(document).MStabParameters;
            Assert.AreEqual(MStabModelType.UpliftVan, parameters.Model);
            Assert.AreEqual(SoilGeometryType.SoilGeometry2D, parameters.GeometryCreationOptions.SoilGeometryType);
            // The value comes from the string "-12.5" and is compared with a tolerance, as it is a
            // double.
            Assert.AreEqual(-12.5, parameters.GeometryCreationOptions.XOffsetSoilGeometry2DOrigin, 1e-9);
            Assert.AreEqual(MStabZonesType.ForbiddenZone, parameters.ZonesType);
            // No option in the document sets this, yet the test expects it to be true.
            Assert.IsTrue(parameters.IsCalculateAllStabilityProjectsAtOnce);
        }

        [Test]
        public void LoadFromFileRefusesABlankName()
        {
            // A name of only white space counts as blank and is refused with an ArgumentException.
            Assert.Throws<ArgumentException>(() => CalculationParameters.LoadFromFile(" "));
        }
    }
}
