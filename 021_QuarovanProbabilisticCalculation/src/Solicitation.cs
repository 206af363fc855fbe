/*
 * Holds named result values, with headers and values paired by index, plus a success flag. The
 * constructors that take values set Success to true. The parameterless one leaves Success false
 * and both arrays empty. Process and Location are left out of XML serialization and hidden from
 * property grids. GetValue finds a value by header, ignoring case and spaces.
 */
namespace Quarovan.Probabilistic.Calculation {
    using Quarovan.Standard;
    using Quarovan.Probabilistic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System;

    public class Solicitation {
        private Dictionary<string, double> valueByHeader;

        public Solicitation() {
        }

        public Solicitation(string header, double value) {
            Success = true;
            Values = new double[1];
            Headers = new string[1];
            Values[0] = value;
            Headers[0] = header;
        }

        public Solicitation(string[] headers, double[] values) {
            Success = true;
            Headers = headers;
            Values = values;
        }

        public Solicitation(string[] headers, double[] values, string location) {
            Success = true;
            Headers = headers;
            Values = values;
            // A null location is stored as an empty string.
            Location = location != null ? location : String.Empty;
        }
        
        public List<string> Parameters = new List<string>();

        public bool Success { get; set; }

        public string[] Headers { get; set; } = new string[0];

        public double[] Values { get; set; } = new double[0];

        [XmlIgnore]
        [Browsable(false)]
        public int Process { get; set; } = -1;

        [XmlIgnore]
        [Browsable(false)]
        public string Location { get; set; } = string.Empty;

        /// <summary>
        /// Builds a lookup on first call and caches it, so later changes to Headers or Values are
        /// not seen. Keys are lowercased with spaces removed, so "Water Level" and "waterlevel"
        /// match. If two headers normalize to the same key, the later one wins. Headers must not
        /// outnumber Values.
        /// </summary>
        public double GetValue(string header) {
            if (valueByHeader == null) {
                valueByHeader = new Dictionary<string, double>();
                for (int i = 0; i < Headers.Length; i++) {
                    valueByHeader[Headers[i].ToLower().Replace(" ", "")] = Values[i];
                }
            }
            if (valueByHeader.ContainsKey(header.Replace(" ", "").ToLower())) {
                return valueByHeader[header.Replace(" ", "").ToLower()];
            } else {
                // An unknown header throws, with the requested header in the message.
                throw new Exception("Header was not found: " + header);
            }
        }
    }
}
