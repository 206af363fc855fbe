namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The options of a Dupuit calculation (groundwater flow through the dike in time, with the
    /// stability of the slope along the way): the slip circle grid, the number of Dupuit and
    /// stability steps in x and time, the calculated period and the polder storage.
    /// </summary>
    public class DupuitCalculationOptions
    {
        public int Version { get; set; } = 1;
        public int GridCountX { get; set; }
        public int GridCountY { get; set; }
        public int GridCircleCount { get; set; }
        public int Cutting { get; set; }
        public int Deformation { get; set; }
        public int Generation { get; set; }
        public double GridX0 { get; set; }
        public double GridX1 { get; set; }
        public double GridY0 { get; set; }
        public double GridY1 { get; set; }
        public double GridTangentLineLevel0 { get; set; }
        public double GridTangentLineLevel1 { get; set; }
        public int DupuitCountX { get; set; }
        public int DupuitCountT { get; set; }
        public MStabModelType StabMethod { get; set; }
        public int StabilityCountT { get; set; }
        public int StabilityCountX { get; set; }
        public double TimeStart { get; set; }
        public double TimeEnd { get; set; }
        public double PolderS { get; set; }
    }
}
