namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// A parameter of an imported object, by name, with its value as text ("." as decimal
    /// separator).
    /// </summary>
    public class NameValueParameter
    {
        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }

        public override string ToString()
        {
            return ParameterName + " = " + ParameterValue;
        }
    }
}
