namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Deze structure beschrijft een waternet lijn
    /// </summary>
    public struct TWaternetRecord
    {
        /// <summary>
        /// waarde NaN sterk getal (lijn verloopt op deze hoogte zolanng geen stijghoogte wordt aangegeven
        /// </summary>
        public double LineLevel;
        /// <summary>
        /// waarde NaN sterk getal (lijn verloopt op deze hoogte zolanng geen stijghoogte wordt aangegeven
        /// </summary>
        public double Raiselevel;

        /// <summary>
        /// Copies the levels as given; no check is done here.
        /// </summary>
        public TWaternetRecord(double lineLevel, double raiseLevel)
        {
            this.LineLevel = lineLevel;
            this.Raiselevel = raiseLevel;
        }
    }
}
