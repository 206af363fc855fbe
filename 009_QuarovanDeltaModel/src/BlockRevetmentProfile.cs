/*
 * Describes a block revetment as an ordered stack of layers with a display name, used as a segment
 * description. The constructor first wires a hook into the layer list and then fills the list with
 * a default stack of nine layers, from top layer down to sand. The hook points each added layer
 * back at the profile that owns it. Clone builds a fresh profile, replaces its default layers with
 * clones of this profile's layers, and relies on the same hook so that the copies point at the new
 * profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    public class BlockRevetmentProfile : ISegmentDescription, ICloneable<ISegmentDescription>
    {
        /// <summary>
        /// The ReadOnly attribute on RevetmentLayers only marks the property; the IList it returns
        /// can still be cleared and added to, as Clone does.
        /// </summary>
        private readonly DelegatedList<BlockRevetmentLayer> revetmentLayers = new DelegatedList<BlockRevetmentLayer>();

        private string name = "Revetment profile";

        public BlockRevetmentProfile()
        {
            // The hook is assigned before the first Add, so no default layer is added without it
            // being in place.
            revetmentLayers.AddMethod = AddRevetmentLayer;
            // Only the top layer is created with the flag set to true; every other default layer
            // passes false.
            revetmentLayers.Add(new BlockRevetmentLayer(new BlockRevetmentTopLayerData(),true, BlockRevetmentLayerType.TopLayer));
            revetmentLayers.Add(new BlockRevetmentLayer(new Geotextile(), false, BlockRevetmentLayerType.GeoTextile));
            revetmentLayers.Add(new BlockRevetmentLayer(new BlockRevetmentMaterial()
                                                            {
                                                                Name = LocalizationManager.GetTranslatedText(typeof (BlockRevetmentLayerType),BlockRevetmentLayerType.Filter.ToString()), ShowD90 = false
                                                            }, false, BlockRevetmentLayerType.Filter));
            revetmentLayers.Add(new BlockRevetmentLayer(new BlockRevetmentMaterial()
                                                            {
                                                                Name = LocalizationManager.GetTranslatedText(typeof (BlockRevetmentLayerType),BlockRevetmentLayerType.Filter.ToString()), ShowD90 = false
                                                            }, false, BlockRevetmentLayerType.Filter));
            revetmentLayers.Add(new BlockRevetmentLayer(new Geotextile(), false, BlockRevetmentLayerType.GeoTextile));
            // The brick and sand-asphalt layers start with no material object, unlike the other
            // seven default layers.
            revetmentLayers.Add(new BlockRevetmentLayer(null, false, BlockRevetmentLayerType.Brick));
            revetmentLayers.Add(new BlockRevetmentLayer(null, false, BlockRevetmentLayerType.SandAsphalt));
            revetmentLayers.Add(new BlockRevetmentLayer(new BlockRevetmentMaterial()
                                                            {
                                                                Name = LocalizationManager.GetTranslatedText(typeof (BlockRevetmentLayerType),BlockRevetmentLayerType.Clay.ToString()),
                                                                ShowMaterialType = false, 
                                                                ShowPorosity = false, 
                                                                ShowClayPosition = true
                                                            }, false, BlockRevetmentLayerType.Clay));
            revetmentLayers.Add(new BlockRevetmentLayer(new BlockRevetmentMaterial()
                                                            {
                                                                Name = LocalizationManager.GetTranslatedText(typeof (BlockRevetmentLayerType),BlockRevetmentLayerType.Sand.ToString()),
                                                                ShowMaterialType = false, 
                                                                ShowPorosity = false, 
                                                                ShowClayPosition = false
                                                            }, false, BlockRevetmentLayerType.Sand));
        }

        [Validate]
        [ReadOnly(true)]
        public IList<BlockRevetmentLayer> RevetmentLayers
        {
            get { return revetmentLayers; }
        }

        public string Name
        {
            get { return name; }
            // Goes through SetAndNotify so listeners are told of a rename; Clone writes the field
            // directly and raises nothing.
            set { this.SetAndNotify(v => name = v, value, s => s.Name); }
        }

        public override string ToString()
        {
            return Name;
        }

        public ISegmentDescription Clone()
        {
            var newBlockRevetmentProfile = new BlockRevetmentProfile { name = name };

            // The constructor has already added the nine default layers; they are cleared so the
            // copy holds the same number of layers as this profile, in the same order.
            newBlockRevetmentProfile.RevetmentLayers.Clear();
            foreach (var revetmentLayer in RevetmentLayers)
            {
                // Each layer is cloned rather than shared, and adding it through the new profile's
                // list runs that profile's hook, so each copy's BlockRevetmentProfile points at
                // the new profile, not at this one.
                newBlockRevetmentProfile.revetmentLayers.Add(revetmentLayer.Clone());
            }
          
            return newBlockRevetmentProfile;
        }

        private void AddRevetmentLayer(BlockRevetmentLayer blockRevetmentLayer)
        {
            // Back-reference set on each layer that goes through this profile's add hook.
            blockRevetmentLayer.BlockRevetmentProfile = this;
        }

    }
}
