using System.Collections;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Topology;
using System.Collections.Generic;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// Polygon layer that links each feature to the object in its "Tag" column, so map selection
    /// can follow objects selected elsewhere.
    /// </summary>
    public class MyMapPolygonLayer : MapPolygonLayer, ISelectableLayer
    {
        private MapEditor mapEditor;

        #region Constructor in Rgf

        /// <summary>
        /// Initializes a new instance of the <see cref="MyMapPolygonLayer"/> class.
        /// </summary>
        /// <param name="featureSet">The <see cref="IFeatureSet"/> used to to hold the <see cref="MapLineLayer"/></param>
        /// <param name="mapEditor">The map editor.</param>
        public MyMapPolygonLayer(IFeatureSet featureSet, MapEditor mapEditor)
            : base(featureSet)
        {
            this.mapEditor = mapEditor;
        }

        #endregion

        #region ISelectableLayer Members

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
            // Without a Tag column no feature can match, so the result is null.
            if (DataSet.GetColumn("Tag") != null)
            {
                foreach (IFeature feature in DataSet.Features)
                {
                    // Features with no data row, or an empty one, are passed over before reading
                    // Tag.
                    if (feature.DataRow == null || feature.DataRow.ItemArray.Length == 0)
                    {
                        continue;
                    }

                    // Compared by reference, so only the same instance matches, and ISelectObject
                    // wrappers do not. The first match is returned.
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

            // A null selectObject sets the flag on every feature currently drawn as selected.
            // Passing false clears the selection.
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
                            // redrawn.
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
                    // Matches the object or an ISelectObject tag wrapping it, by reference. Every
                    // match is updated.
                    if (dataTag == selectObject || (dataTag is ISelectObject && ((ISelectObject)dataTag).SelectObject == selectObject))
                    {
                        if (DrawingFilter.DrawnStates != null)
                        {
                            DrawingFilter.DrawnStates[feature].IsSelected = selected;
                        }

                        Invalidate(new Extent(feature.Envelope.Minimum.X - 10, feature.Envelope.Minimum.Y - 10, feature.Envelope.Maximum.X + 10, feature.Envelope.Maximum.Y + 10));
                        // Returns the last matching feature when selecting, and null when
                        // deselecting.
                        selectedFeature = selected ? feature : null;
                    }
                }
            }
            return selectedFeature;
        }

        #endregion

    }
}
