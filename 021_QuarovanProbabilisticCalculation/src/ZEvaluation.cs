/*
 * Holds one evaluated point of a probabilistic calculation: a parameter vector X, its limit-state
 * value Z, and response values kept in a Solicitation. The point converts to and from a
 * comma-separated line through ToString and Parse, in this order: index, limit state function,
 * out-of-range value, remark, Z, one value per project parameter, an OK/FAILED flag, then one
 * value per response header. Project must be set before calling Parse, ToString, XVarying or
 * GetDomain, because they read its parameter lists. R, Headers and CalculationSucceeded read and
 * write the Solicitation, which is created on first access if none was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlNoKey]
    public class ZEvaluation : IVisibleEnabled, IDomain
    {
        /// <summary>
        /// Used only by Parse. ToString writes a literal comma, so both sides agree on the
        /// delimiter.
        /// </summary>
        private const string separator = ",";
        private Solicitation solicitation;
        private double[] x;
        /// <summary>
        /// Cache of the varying entries of x, filled on the first read of XVarying.
        /// </summary>
        private double[] xVarying;
        private int index;
        /// <summary>
        /// NaN means no value. ToString writes NaN as an empty field.
        /// </summary>
        private double minValue = double.NaN;
        private double z = double.NaN;

        [Browsable(false)]
        [PropertyOrder(0, 1)]
        [ReadOnly(true)]
        [XmlOrder(4)]
        public string LimitStateFunction { get; set; } = "";

        [Browsable(false)]
        [ReadOnly(true)]
        [XmlOmit(double.NaN)]
        [XmlOrder(6)]
        public double MaxValue { get; set; } = double.NaN;

        [PropertyOrder(4, 1)]
        [ReadOnly(true)]
        [XmlOmit("")]
        [XmlOrder(101)]
        public string Remark { get; set; } = "";

        [XmlOmit("")]
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlOrder(9)]
        public string Location { get; set; } = string.Empty;

        [ReadOnly(true)]
        [Format("G5")]
        [PropertyOrder(5, 1)]
        [XmlOmit(double.NaN)]
        [XmlOrder(90)]
        public double Weight { get; set; } = double.NaN;

        public ZEvaluation() : base() { }

        /// <summary>
        /// Index and Location are copied only when a solicitation is supplied. Otherwise the
        /// Solicitation getter creates a default one later.
        /// </summary>
        public ZEvaluation(double[] x, Solicitation solicitation)
        {
            this.x = x;
            if (solicitation != null)
            {
                this.solicitation = solicitation;
                index = solicitation.Process;
                Location = solicitation.Location;
            }

            // The X setter recomputes this too, so HashCode follows whichever vector is assigned.
            HashCode = HashCodeSupport.GetHashCode(x);
        }

        [ReadOnly(true)]
        [Format("G3", true)]
        [PropertyOrder(3, 1)]
        [XmlOrder(100)]
        public double Z
        {
            get { return z; }
            set { z = value; }
        }

        [DynamicProperties]
        [Format("G5")]
        [PropertyOrder(1, 100)]
        [ReadOnly(true)]
        [XmlOrder(2)]
        public double[] X
        {
            get { return x; }
            set
            {
                x = value;
                HashCode = HashCodeSupport.GetHashCode(x);
            }
        }

        [Format("G5")]
        [PropertyOrder(1, 100)]
        [Browsable(false)]
        [ReadOnly(true)]
        [XmlIgnore]
        public double[] XVarying
        {
            get
            {
                // Walks x by position and keeps each value whose Project.Parameters entry at the
                // same index is in VaryingAndFullyCorrelatedParameters, preserving order. For
                // example, x = {1, 2, 3} with parameters A, B, C and varying set {A, C} gives {1,
                // 3}. This requires x to line up with Project.Parameters.
                if (xVarying == null)
                {
                    var count = 0;
                    xVarying = new double[Project.VaryingAndFullyCorrelatedParameters.Count];
                    for (var i = 0; i < x.Length; i++)
                    {
                        if (Project.VaryingAndFullyCorrelatedParameters.Contains(Project.Parameters[i]))
                        {
                            xVarying[count++] = x[i];
                        }
                    }
                }

                return xVarying;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [XmlOmit(double.NaN)]
        [XmlOrder(5)]
        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Solicitation Solicitation
        {
            get
            {
                // The default solicitation starts as successful. This lets R, Headers and
                // CalculationSucceeded always have an object to read from.
                if (solicitation == null)
                {
                    solicitation = new Solicitation();
                    solicitation.Success = true;
                }

                return solicitation;
            }
            set { solicitation = value; }
        }

        [PropertyOrder(1, -1)]
        [ReadOnly(true)]
        [XmlOrder(10)]
        public bool Succeeded { get; set; }

        [DynamicProperties]
        [Format("G5", true)]
        [PropertyOrder(1, 101)]
        [ReadOnly(true)]
        [XmlOrder(13), XmlElement("Response")]
        [XmlOldName("R")]
        public double[] R
        {
            // Stored on the solicitation and serialized under the element name Response. The
            // XmlOldName attribute also names R.
            get { return Solicitation.Values; }
            set { Solicitation.Values = value; }
        }

        [XmlOrder(12)]
        public string[] Headers
        {
            get { return Solicitation.Headers; }
            set { Solicitation.Headers = value; }
        }

        [XmlOrder(20)]
        [XmlOmit(true)]
        [Browsable(false)]
        public bool CalculationSucceeded
        {
            get { return Solicitation.Success; }
            set { Solicitation.Success = value; }
        }

        [Browsable(false)]
        public int HashCode { get; private set; }

        [Browsable(false)]
        [XmlIgnore]
        public ProbabilisticProject Project { get; set; }

        [Browsable(false)]
        public string Text
        {
            get
            {
                // Text comes from the model data only when the project has a model whose data is
                // not kept in memory. IsVisible hides Text under the same test.
                if (Project is ProbabilisticProjectWithModel p && !p.UserModel.RunModel.MemoryModelData)
                {
                    return p.UserModel.RunModel.ModelData.GetText(X, Location);
                }

                return string.Empty;
            }
        }

        [Browsable(false)]
        [XmlOrder(102)]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public void Parse(string text, string[] responseHeaders)
        {
            // StringSplitOptions.None keeps empty fields, so each value stays at its fixed
            // position. For example, an empty remark still occupies field 3.
            var arr = text.Split(new[] {separator}, StringSplitOptions.None);
            // TryParse results are ignored. A field that fails to parse leaves zero in its target.
            int.TryParse(arr[0], out index);
            LimitStateFunction = arr[1];
            // This field holds whatever ToString wrote there, which is MinValue, or MaxValue when
            // MinValue is NaN. Parse always reads it into MinValue.
            double.TryParse(arr[2], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out minValue);
            Remark = arr[3];
            double.TryParse(arr[4], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out z);
            // The parameter count comes from Project. With three parameters, fields 5–7 are X,
            // field 8 is the status and responses start at field 9.
            var x = new double[Project.Parameters.Count];
            for (var i = 0; i < Project.Parameters.Count; i++)
            {
                double.TryParse(arr[5 + i], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out x[i]);
            }

            // Assigning through the property recomputes HashCode.
            X = x;

            Solicitation.Headers = responseHeaders;
            // The comparison ignores case through ToUpper. Any text other than OK marks the
            // calculation as failed.
            Solicitation.Success = arr[5 + Project.Parameters.Count].ToUpper() == "OK";

            // The number of responses read follows responseHeaders, not the number of fields left
            // in the line.
            var values = new double[responseHeaders.Length];
            for (var i = 0; i < Solicitation.Headers.Length; i++)
            {
                double.TryParse(arr[6 + Project.Parameters.Count + i], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out values[i]);
            }

            Solicitation.Values = values;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append(Index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            builder.Append(",").Append(LimitStateFunction);
            // The single out-of-range column prefers MinValue and falls back to MaxValue.
            var outOfRange = !double.IsNaN(MinValue) ? MinValue : MaxValue;
            builder.Append(",").Append(outOfRange.ToString(System.Globalization.CultureInfo.InvariantCulture)
                .Replace("NaN", ""));
            builder.Append(",").Append(Remark);

            builder.Append(",").Append(Z.ToString(System.Globalization.CultureInfo.InvariantCulture)
                .Replace("NaN", ""));

            // Writes exactly Project.Parameters.Count values, matching the positions Parse
            // expects.
            for (var i = 0; i < Project.Parameters.Count; i++)
            {
                builder.Append(",").Append(X[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            builder.Append(",").Append(Solicitation.Success ? "OK" : "FAILED");
            // The loop length comes from Headers, so Values must have at least as many entries.
            for (var i = 0; i < Solicitation.Headers.Length; i++)
            {
                builder.Append(",").Append(Solicitation.Values[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            var result = builder.ToString();
            return result;
        }

        /// <summary>
        /// Supplies the items matching each position of the array properties X, XVarying and R. The
        /// R case casts Project and needs a project with a user model. Any other property name
        /// returns null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "X":
                    return Project.Parameters;
                case "XVarying":
                    return Project.VaryingAndFullyCorrelatedParameters;
                case "R":
                    return ((ProbabilisticProjectWithModel)Project).UserModel.RunModel.GetResponseParameters();
            }

            return null;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Weight is shown only once it holds a number instead of its NaN default.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "Text":
                    return Project is ProbabilisticProjectWithModel p && !p.UserModel.RunModel.MemoryModelData;
                case "Weight":
                    return !double.IsNaN(Weight);
                default:
                    return true;
            }
        }
    }
}
