using System.Collections;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Topology;
using System.Collections.Generic;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// Point layer that links each feature to the object in its "Tag" column, so selection can
    /// follow objects chosen elsewhere.
    /// </summary>
    public class MyMapPointLayer : MapPointLayer, ISelectableLayer
    {
        private MapEditor mapEditor;

        #region Constructor in Rgf

        /// <summary>
        /// Initializes a new instance of the <see cref="MyMapPointLayer"/> class.
        /// </summary>
        /// <param name="featureSet">The <see cref="IFeatureSet"/> used to to hold the <see cref="MapLineLayer"/></param>
        /// <param name="mapEditor">The map editor.</param>
        public MyMapPointLayer(IFeatureSet featureSet, MapEditor mapEditor)
            : base(featureSet)
        {
            this.mapEditor = mapEditor;
        }

        #endregion

        #region ISelectableLayer Members

        /// <summary>
        /// Gets or sets the selectable.
        /// </summary>
        /// <value></value>
        public bool Selectable { get; set; }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value></value>
        public IList DataSource { get; set; }

        /// <summary>
        /// Gets the feature which matches the selectObject.
        /// </summary>
        /// <param name="selectObject"></param>
        /// <returns></returns>
        public IFeature GetFeature(object selectObject)
        {
            // A layer without a Tag column never matches and returns null.
            if (DataSet.GetColumn("Tag") != null)
            {
                foreach (IFeature feature in DataSet.Features)
                {
                    // Skips features with no data row, or an empty one, before reading the Tag
                    // column.
                    if (feature.DataRow == null || feature.DataRow.ItemArray.Length == 0)
                    {
                        continue;
                    }

                    // Reference comparison: only the identical instance matches, and an
                    // ISelectObject wrapper around it does not. The first hit is returned.
                    if (feature.DataRow["Tag"] == selectObject)
                    {
                        return feature;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// selects the correct feature(s) which match the selectObject and set the selected flag to the provided selected value.
        /// </summary>
        /// <param name="selectObject">The select object.</param>
        /// <param name="selected">if set to <c>true</c> the features should be marked as selected, else the features should not be selected.</param>
        /// <returns>The last featrue which was selected.</returns>
        public IFeature SetSelected(object selectObject, bool selected)
        {
            IFeature selectedFeature = null;
            // With a null selectObject, every feature drawn as selected receives the flag, so
            // false clears the selection.
            if (selectObject == null)
            {
                if (DrawingFilter.DrawnStates != null)
                {
                    foreach (IFeature feature in DrawingFilter.DrawnStates.Keys)
                    {
                        FeatureLayerDrawnState featureLayerDrawnState = DrawingFilter.DrawnStates[feature];
                        if (featureLayerDrawnState.IsSelected)
                        {
                            featureLayerDrawnState.IsSelected = selected;
                            // Invalidates a 20 by 20 map-unit square around the envelope's X and
                            // Y. For example, X=500 and Y=300 redraws 490..510 by 290..310.
                            Invalidate(new Extent(feature.Envelope.X - 10, feature.Envelope.Y - 10, feature.Envelope.X + 10, feature.Envelope.Y + 10));
                        }
                    }
                }
            }
            else if (DataSet.GetColumn("Tag") != null)
            {
                foreach (IFeature feature in DataSet.Features)
                {
                    if (feature.DataRow == null || feature.DataRow.ItemArray.Length == 0)
                    {
                        continue;
                    }

                    object dataTag = feature.DataRow["Tag"];
                    // Accepts the object itself or an ISelectObject tag that wraps it, comparing
                    // references. All matching features change state.
                    if (dataTag == selectObject || (dataTag is ISelectObject && ((ISelectObject)dataTag).SelectObject == selectObject))
                    {
                        if (DrawingFilter.DrawnStates != null)
                        {
                            DrawingFilter.DrawnStates[feature].IsSelected = selected;
                        }

                        Invalidate(new Extent(feature.Envelope.X - 10, feature.Envelope.Y - 10, feature.Envelope.X + 10, feature.Envelope.Y + 10));
                        // The last match is returned. Deselecting always yields null.
                        selectedFeature = selected ? feature : null;
                    }
                }
            }

            return selectedFeature;
        }

        #endregion

    }
}
