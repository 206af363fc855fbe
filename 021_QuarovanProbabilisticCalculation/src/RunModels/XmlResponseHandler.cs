/*
 * Reads model results from XML output files, using the response templates to name and locate each
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    [XmlOldName(new[] { "Quarovan.Probabilistic.XmlResponseHandler" })]
    [XmlObjectType("XmlResponseHandler")]
    public class XmlResponseHandler : BaseXmlHandler, IResponseModelData
    {
        public string[] GetResponseParameters(string fileName, int runs = 1)
        {
            return GetParameters(runs, fileName, RunModelData.ResponseTemplates);
        }

        // Loads the output file directly, without touching the shared documents or element lists.
        // A value is added, in template and document order, for each element whose generated name
        // equals any requested name ignoring case. The result therefore follows the order of the
        // file, not the order of responseParameters, and an element matching no requested name
        // adds nothing.
        public double[] GetResponse(string outputFileName, string[] responseParameters, int run = 0)
        {
            var responses = new List<double>();
            var outputDocument = XDocument.Load(outputFileName);
            foreach (var template in RunModelData.ResponseTemplates)
            {
                foreach (var element in outputDocument.Descendants())
                {
                    if (GetParameterName(element) == template.Caption)
                    {
                        var parameterName = GetName(element, template, run);
                        for (var i = 0; i < responseParameters.Length; i++)
                        {
                            if (parameterName.ToLower() == responseParameters[i].ToLower())
                            {
                                responses.Add(Convert.ToDouble(element.Attribute(template.Attribute).Value, CultureInfo.InvariantCulture));
                                break;
                            }
                        }
                    }
                }
            }

            return responses.ToArray(); 
        }
    }
}
