using System.Collections;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Topology;
using System.Collections.Generic;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// Line layer that ties each feature to the object stored in its "Tag" column, so selection can
    /// be driven from objects outside the map.
    /// </summary>
    public class MyMapLineLayer : MapLineLayer, ISelectableLayer
    {
        private MapEditor mapEditor;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MyMapLineLayer"/> class.
        /// </summary>
        /// <param name="featureSet">The <see cref="IFeatureSet"/> used to to hold the <see cref="MapLineLayer"/></param>
        /// <param name="mapEditor">The map editor.</param>
        public MyMapLineLayer(IFeatureSet featureSet, MapEditor mapEditor)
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
            // Without a Tag column nothing can match, so null is returned.
            if (DataSet.GetColumn("Tag") != null)
            {
                foreach (IFeature feature in DataSet.Features)
                {
                    // Features with no data row, or an empty one, are skipped before the Tag
                    // lookup.
                    if (feature.DataRow == null || feature.DataRow.ItemArray.Length == 0)
                    {
                        continue;
                    }

                    // Uses == on object, so only the same instance matches, not an equal one.
                    // ISelectObject wrappers are not unwrapped here, unlike in SetSelected. The
                    // first match wins.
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
            // A null selectObject applies the flag to every feature currently drawn as selected,
            // so passing false clears the whole selection.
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
                            // The whole envelope, widened by 10 map units on each side, is
                            // invalidated.
                            Invalidate(new Extent(feature.Envelope.Minimum.X - 10, feature.Envelope.Minimum.Y - 10, feature.Envelope.Maximum.X + 10, feature.Envelope.Maximum.Y + 10));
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
                    // Matches either the object itself or an ISelectObject tag wrapping it, by
                    // reference in both cases. Every matching feature is updated, not only the
                    // first.
                    if (dataTag == selectObject || (dataTag is ISelectObject && ((ISelectObject)dataTag).SelectObject == selectObject))
                    {
                        if (DrawingFilter.DrawnStates != null)
                        {
                            DrawingFilter.DrawnStates[feature].IsSelected = selected;
                        }

                        Invalidate(new Extent(feature.Envelope.Minimum.X - 10, feature.Envelope.Minimum.Y - 10, feature.Envelope.Maximum.X + 10, feature.Envelope.Maximum.Y + 10));
                        // With several matches the last one is returned. When deselecting, the
                        // result is always null.
                        selectedFeature = selected ? feature : null;
                    }
                }
            }

            return selectedFeature;
        }

        #endregion

    }
}
