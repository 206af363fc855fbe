using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class for handling Xml response data.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.XmlResponseHandler")]
    [XmlObjectType("XmlResponseHandler")]
    public class XmlResponseHandler : BaseXmlHandler, IResponseModelData
    {
        /// <summary>
        /// Gets the file parameters in a particular file in a string array.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns></returns>
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {                      
            return GetParameters(runs, fileName, RunModelData.ResponseTemplates);
        }

        /// <summary>
        ///     Gets the file parameters in a particular file in a string array.
        /// </summary>
        /// <param name="outputFileName">The name of the file whereto the output is written.</param>
        /// <param name="responseParameters">The response parameters.</param>
        /// <param name="run">The run number.</param>
        /// <returns>
        ///     An array of strings with response parameters.
        /// </returns>
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run=0)
        {
            var outputData = new List<double>();
            // The output file is read fresh each time and not cached, so shared state from the
            // input side is not touched.
            XDocument xDocument = LoadDocument(outputFileName);
            foreach (ParameterTemplate template in RunModelData.ResponseTemplates)
            {
                foreach (XElement element in xDocument.Descendants())
                {
                    if (GetParameterName(element) == template.Caption)
                    {
                        string name = GetName(element, template, run);
                        for (int i = 0; i < responseParameters.Length; i++)
                        {
                            // Names are compared case-insensitively and each element adds at most
                            // one value; values come out in template then document order, not in
                            // responseParameters order.
                            if (name.ToLower() == responseParameters[i].ToLower())
                            {
                                outputData.Add(Convert.ToDouble(element.Attribute(template.Attribute).Value, CultureInfo.InvariantCulture));
                                break;
                            }
                        }
                    }
                }
            }            
            return outputData.ToArray();
        }
    }
}
