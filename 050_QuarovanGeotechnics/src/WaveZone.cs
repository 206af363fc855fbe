/*
 * Keeps an ordered list of waves whose water levels rise by 2.0 from one wave to the next,
 * starting at 0 for an empty list. Reading Wave creates the first wave when none exists, which
 * also makes IsCalculated true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Geographic;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    public class WaveZone : IHasGeographic
    {
        private const double waveWaterLevelIncrement = 2.0;

        public List<Wave> Waves { get; } = new List<Wave>();

        public Wave Wave
        {
            get
            {
                if (Waves.Count == 0)
                {
                    GenerateWaves(1);
                }
                return Waves[0];
            }
        }

        public bool IsCalculated
        {
            get { return Waves.Count > 0; }
        }

        [Browsable(false)]
        public IGeographic Geographic
        {
            get { return null; }
        }

        public void GenerateWaves(int minimumRequiredWaves)
        {
            // Continues from the last wave's water level. Example: waves at 0 and 2 with a minimum
            // of 4 add waves at 4 and 6. A minimum at or below the current count adds nothing but
            // still publishes the list change.
            double nextWaterLevel = Waves.Count > 0 ? Waves[Waves.Count - 1].WaterLevel + waveWaterLevelIncrement : 0;
            for (int i = Waves.Count; i < minimumRequiredWaves; i++)
            {
                var wave = new Wave
                {
                    WaterLevel = nextWaterLevel,
                    Direction = 0,
                    Height = 3,
                    MinimumSignificantHeight = 0.5,
                    Period = 6
                };
                Waves.Add(wave);
                nextWaterLevel += waveWaterLevelIncrement;
            }
            DataEventPublisher.DataListModified(Waves);
        }
    }
}
