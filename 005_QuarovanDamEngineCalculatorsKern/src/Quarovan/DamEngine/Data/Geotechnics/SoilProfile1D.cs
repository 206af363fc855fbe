using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// A layer of a 1D soil profile; it reaches down to the top of the next layer.
    /// </summary>
    public class SoilLayer1D
    {
        public string Name { get; set; }

        public Soil Soil { get; set; }

        public double TopLevel { get; set; }

        public bool IsAquifer { get; set; }

        /// <summary>
        /// The profile that holds this layer.
        /// </summary>
        public SoilProfile1D SoilProfile { get; internal set; }

        public double BottomLevel
        {
            get { return SoilProfile.GetLayerBottomLevel(this); }
        }
    }

    /// <summary>
    /// The layers of a profile; a layer added to it knows its profile.
    /// </summary>
    public class SoilLayer1DCollection : Collection<SoilLayer1D>
    {
        private readonly SoilProfile1D owner;

        public SoilLayer1DCollection(SoilProfile1D owner)
        {
            this.owner = owner;
        }

        public void AddRange(IEnumerable<SoilLayer1D> layers)
        {
            foreach (var layer in layers)
            {
                Add(layer);
            }
        }

        protected override void InsertItem(int index, SoilLayer1D item)
        {
            item.SoilProfile = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, SoilLayer1D item)
        {
            item.SoilProfile = owner;
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// A vertical soil column: layers from the top down, ending at BottomLevel.
    /// </summary>
    public class SoilProfile1D
    {
        public string Name { get; set; }

        public double BottomLevel { get; set; }

        public SoilProfile1D()
        {
            Layers = new SoilLayer1DCollection(this);
        }

        public SoilLayer1DCollection Layers { get; }

        public int LayerCount
        {
            get { return Layers.Count; }
        }

        public double TopLevel
        {
            get { return Layers.Count > 0 ? Layers.Max(l => l.TopLevel) : BottomLevel; }
        }

        /// <summary>
        /// Sorts the layers from the top down.
        /// </summary>
        public void SortLayers()
        {
            var sorted = Layers.OrderByDescending(l => l.TopLevel).ToList();
            Layers.Clear();
            Layers.AddRange(sorted);
        }

        public double GetLayerBottomLevel(SoilLayer1D layer)
        {
            var index = Layers.IndexOf(layer);
            return index < Layers.Count - 1 ? Layers[index + 1].TopLevel : BottomLevel;
        }

        /// <summary>
        /// The aquifer for piping and uplift: the uppermost aquifer layer and the aquifer layers
        /// directly below it. Empty when the profile holds no aquifer.
        /// </summary>
        public List<SoilLayer1D> GetUpperAquiferLayers()
        {
            return Layers.SkipWhile(l => !l.IsAquifer).TakeWhile(l => l.IsAquifer).ToList();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
