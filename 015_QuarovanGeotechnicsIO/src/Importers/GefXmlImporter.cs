/*
 * Parses XML produced from GEF data into CPT data, a boring, a 1D soil profile or a soil list.
 * Each stream reader rewinds the stream, opens an XmlReader that leaves the stream open, moves to
 * the first element with the "tns"-prefixed name and deserializes from there with XmlSerializer.
 * The namespace used for the root is whichever one the document binds to that prefix. The string
 * overloads encode their text as UTF-8 into a MemoryStream and delegate to the stream overloads.
 * Readers return null when their element is absent. CPT values and sand medians are rescaled, and
 * void markers become NaN, before model objects are built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Quarovan.Standard;
using Quarovan.Standard.IO;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Xsd;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.ConePenetrationTest;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class GEFXmlImporter
    {
        public ConePenetrationTestData ReadCPT(Stream input)
        {
            // The stream must be seekable because Position is reset; CloseInput false leaves it
            // open for the caller.
            input.Position = 0;
            using (XmlReader reader = XmlReader.Create(input, new XmlReaderSettings {CloseInput = false}))
            {
                // ReadToFollowing compares the qualified name, so the element must literally carry
                // the "tns" prefix.
                if (reader.ReadToFollowing("tns:CPT"))
                {
                    // Taking the namespace from the document lets the serializer root match
                    // whatever URI the prefix is bound to.
                    string nameSpace = reader.LookupNamespace("tns");
                    XmlRootAttribute xmlRoot = new XmlRootAttribute
                                                   {
                                                       ElementName = "CPT",
                                                       Namespace = nameSpace,
                                                       IsNullable = true
                                                   };
                    XmlSerializer cptSerializer = new XmlSerializer(typeof (CPTDefinition), xmlRoot);
                    
                    CPTDefinition cptDef = (CPTDefinition) cptSerializer.Deserialize(reader);
                    // A water level of exactly 0 is treated as not given.
                    if (cptDef.WaterLevel == 0.0)
                    {
                        cptDef.WaterLevelSpecified = false;
                    }
                    // When both world coordinates are 0, local ones are copied; XLocal 10 and
                    // YLocal 20 give world 10 and 20.
                    if (cptDef.XWorld == 0.0 && cptDef.YWorld == 0)
                    {
                        cptDef.XWorld = cptDef.XLocal;
                        cptDef.YWorld = cptDef.YLocal;
                    }
                    // Units and voids are adjusted on the definition before the model object is
                    // built from it.
                    AdaptCptDataUnitsAndVoids(cptDef); 
                    return new ConePenetrationTestData(cptDef);
                }
            }
            return null;
        }

        

        public ConePenetrationTestData ReadCPT(string input)
        {
            // A null input is treated as empty text.
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(input ?? "")))
            {
                memoryStream.Position = 0;
                return ReadCPT(memoryStream);
            }
        }

        public Boring ReadBoring(Stream input, SoilList soils)
        {
            input.Position = 0;
            using (XmlReader reader = XmlReader.Create(input, new XmlReaderSettings {CloseInput = false}))
            {
                if (reader.ReadToFollowing("tns:Boring"))
                {
                    string nameSpace = reader.LookupNamespace("tns");
                    XmlRootAttribute xmlRoot = new XmlRootAttribute
                                                   {
                                                       ElementName = "Boring",
                                                       Namespace = nameSpace,
                                                       IsNullable = true
                                                   };
                    XmlSerializer boringSerializer = new XmlSerializer(typeof(BoringDefinition), xmlRoot);
                    BoringDefinition boringDef = (BoringDefinition)boringSerializer.Deserialize(reader);
                    // Divides specified sand medians by 1000. GefBoringFileImporter later scales
                    // MedianVoid by 0.001, so void comparisons still line up.
                    AdaptSandMediansForProperUnit(boringDef); 
                    return new Boring(boringDef, soils);
                }
            }
            return null;
        }

        public Boring ReadBoring(string input, SoilList soils)
        {
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(input ?? "")))
            {
                memoryStream.Position = 0;
                return ReadBoring(memoryStream, soils);
            }
        }

        /// <summary>
        /// Soils are read first from the same stream, and null is returned when there is no Soils
        /// element. ReadSoils moves the stream position, so it is reset before the Profile element
        /// is read.
        /// </summary>
        public SoilProfile1D ReadSoilProfile1D(Stream input)
        {
            var soilDefinitions = ReadSoils(input);
            if (soilDefinitions == null)
            {
                return null;
            }
            input.Position = 0;
            using (XmlReader reader = XmlReader.Create(input, new XmlReaderSettings { CloseInput = false }))
            {
                if (reader.ReadToFollowing("tns:Profile"))
                {
                    string nameSpace = reader.LookupNamespace("tns");
                    XmlRootAttribute xmlRoot = new XmlRootAttribute
                                                   {
                                                       ElementName = "Profile",
                                                       Namespace = nameSpace,
                                                       IsNullable = true
                                                   };
                    XmlSerializer profileSerializer = new XmlSerializer(typeof(ProfileDefinition), xmlRoot);
                    ProfileDefinition profileDef = (ProfileDefinition)profileSerializer.Deserialize(reader);
                    SoilProfile1D profile = new SoilProfile1D
                                                {
                                                    Name = profileDef.Name, 
                                                    X = profileDef.XCoordinate,
                                                    Y = profileDef.YCoordinate
                                                };
                    // Each layer's SoilID is matched exactly against soil names. First throws
                    // InvalidOperationException when no soil matches. Layers with the same SoilID
                    // share one Soil instance.
                    foreach (ProfileLayer layer in profileDef.Layers)
                    {
                        Soil soil = soilDefinitions.First(s => s.Name == layer.SoilID);
                        profile.Layers.Add(new SoilLayer1D(soil,layer.TopLevel){Id = layer.ID});
                    }
                    return profile;
                }
            }
            return null;
        }

        public SoilProfile1D ReadSoilProfile1D(string input)
        {
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(input ?? "")))
            {
                memoryStream.Position = 0;
                return ReadSoilProfile1D(memoryStream);
            }
        }

        /// <summary>
        /// Returns null when there is no Soils element, and an empty list when it holds no Soil
        /// elements. Each attribute is first offered to SetParameter under its own name.
        /// </summary>
        public List<Soil> ReadSoils(Stream input)
        {
            var soilDefinitions = new List<Soil>();
            input.Position = 0;
            using (XmlReader reader = XmlReader.Create(input, new XmlReaderSettings { CloseInput = false }))
            {
                if (reader.ReadToFollowing("tns:Soils"))
                {
                    while (reader.ReadToFollowing("tns:Soil"))
                    {
                        var soil = new Soil();
                        while (reader.MoveToNextAttribute())
                        {
                            if (!soil.SetParameter(reader.Name, reader.Value))
                            {
                                // Fallback for names SetParameter rejects. The listed names are
                                // printed to the console and dropped, weight names are retried
                                // under another key, and anything else is ignored. Example:
                                // WeightAbovePhreaticLevel="17" becomes
                                // SetParameter("AbovePhreaticLevel", "17").
                                switch (reader.Name)
                                {
                                    case "BelgianSoilType":
                                        break;
                                    case "MaxConeResistType":
                                    case "MaxConeResistance":
                                    case "InitialVoidRatio":
                                    case "MinimumVoidRatio":
                                    case "MaximumVoidRatio":
                                    case "Cu":
                                    case "UseTension":
                                    case "CAlpha":
                                    case "CcIndex":
                                        Console.WriteLine("unmapped soil parameter: " + reader.Name);
                                        break;
                                    case "WeightAbovePhreaticLevel":
                                        soil.SetParameter("AbovePhreaticLevel", reader.Value);
                                        break;
                                    case "WeightBelowPhreaticLevel":
                                        soil.SetParameter("BelowPhreaticLevel", reader.Value);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        soilDefinitions.Add(soil);
                    }
                    return soilDefinitions;
                }
            }
            return null;
        }

        public List<Soil> ReadSoils(string input)
        {
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(input ?? "")))
            {
                memoryStream.Position = 0;
                return ReadSoils(memoryStream);
            }
        }

        /// <summary>
        /// Each value is compared with its void marker before scaling. A match becomes NaN;
        /// otherwise qc, friction and water pressure are multiplied by 1000 and the friction number
        /// by 0.01. Level is not scaled. Example: qc 1.5 gives 1500, and a friction number of 2
        /// gives 0.02.
        /// </summary>
        private void AdaptCptDataUnitsAndVoids(CPTDefinition cptDef)
        {
            foreach (CPTDatarow datarow in cptDef.MeasuredData)
            {
                datarow.Level = datarow.Level == cptDef.LevelVoid ? Double.NaN : datarow.Level;
                datarow.qc = datarow.qc == cptDef.qcVoid ? Double.NaN : datarow.qc*1000;
                datarow.friction = datarow.friction == cptDef.FrictionVoid ? Double.NaN : datarow.friction*1000;
                datarow.WaterPressure = datarow.WaterPressure == cptDef.WaterPressureVoid
                                            ? Double.NaN
                                            : datarow.WaterPressure * 1000;
                datarow.FrictionNumber = datarow.FrictionNumber == cptDef.FrictionNumberVoid
                                             ? Double.NaN
                                             : datarow.FrictionNumber*0.01;
                // A value turned into NaN is marked unspecified.
                datarow.frictionSpecified = !Double.IsNaN(datarow.friction);
                datarow.FrictionNumberSpecified = !Double.IsNaN(datarow.FrictionNumber);
                datarow.WaterPressureSpecified = !Double.IsNaN(datarow.WaterPressure);
            }
            // Markers are scaled only after the loop, so the comparisons above use unscaled
            // markers against unscaled values. Afterwards they match scaled data; for example,
            // qcVoid 999 becomes 999000.
            cptDef.qcVoid *= 1000;
            cptDef.FrictionVoid *= 1000;
            cptDef.WaterPressureVoid *= 1000;
            cptDef.FrictionNumberVoid *= 0.01;
        }

        private void AdaptSandMediansForProperUnit(BoringDefinition boringDef) 
        {
            // Only specified medians change; for example, 200 becomes 0.2.
            foreach (BoringDatarow datarow in boringDef.MeasuredData)
            {
                if (datarow.SandMedianSpecified)
                {
                    datarow.SandMedian = datarow.SandMedian / 1000;
                }
            }
        }

        private void Serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            Console.WriteLine("Unknown Attribute");
            Console.WriteLine("\t" + e.Attr.Name + " " + e.Attr.InnerXml);
            Console.WriteLine("\t LineNumber: " + e.LineNumber.ToString());
            Console.WriteLine("\t LinePosition: " + e.LinePosition.ToString());
        }

        private void Serializer_UnknownElement(object sender, XmlElementEventArgs e)
        {
            Console.WriteLine("Unknown Element");
            Console.WriteLine("\t" + e.Element.Name + " " + e.Element.InnerXml);
            Console.WriteLine("\t LineNumber: " + e.LineNumber.ToString());
            Console.WriteLine("\t LinePosition: " + e.LinePosition.ToString());
        }

        private void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            Console.WriteLine("UnknownNode Name: {0}", e.Name);
            Console.WriteLine("UnknownNode LocalName: {0}", e.LocalName);
            Console.WriteLine("UnknownNode Namespace URI: {0}", e.NamespaceURI);
            Console.WriteLine("UnknownNode Text: {0}", e.Text);
        }

        private void Serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
        {
            Console.WriteLine("UnreferencedObject:");
            Console.WriteLine("ID: " + e.UnreferencedId);
            Console.WriteLine("UnreferencedObject: " + e.UnreferencedObject?.ToString());
        }
    }
}
