using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Makes output time series from input time series (read from a time series file): the input
    /// holds the outside water level (parameter "Waterlevel" at location "outside") beside the
    /// series of the locations; a processor builds its output series in
    /// <see cref="CreateOutputSeries"/> and saves them to a time series file.
    /// </summary>
    public abstract class TimeSeriesProcessor
    {
        public const string DefaultWaterLevelInputParameterID = "Waterlevel";
        public const string DefaultWaterLevelInputLocationID = "outside";

        public string WaterLevelInputParameterID { get; set; } = DefaultWaterLevelInputParameterID;

        public string WaterLevelInputLocationID { get; set; } = DefaultWaterLevelInputLocationID;

        public TimeSerieCollection InputTimeSeriesCollection { get; set; }

        public TimeSerieCollection OutputTimeSeriesCollection { get; set; }

        /// <summary>The parameters of the input series that the output is made from.</summary>
        public IList<string> OutputParameters { get; set; } = new List<string>();

        /// <summary>The locations of the output series.</summary>
        public virtual IEnumerable<string> OutputLocations
        {
            get { return Enumerable.Empty<string>(); }
        }

        /// <summary>Reads the input series from a time series file.</summary>
        public void LoadInputTimeSeries(string fileName)
        {
            InputTimeSeriesCollection = TimeSerieCollection.LoadFromFile(fileName);
        }

        /// <summary>Prepares the processor for the input series.</summary>
        public abstract void Initialize();

        /// <summary>Creates the output series; none without input.</summary>
        public virtual void Process()
        {
            if (InputTimeSeriesCollection == null)
            {
                return;
            }
            OutputTimeSeriesCollection = OutputTimeSeriesCollection ?? InputTimeSeriesCollection.GetShallowCopy();
            CreateOutputSeries();
        }

        protected abstract void CreateOutputSeries();

        public void SaveResultsToFile(string fileName)
        {
            OutputTimeSeriesCollection.Save(fileName);
        }
    }
}
