using System;
using System.Drawing;
using Quarovan.Geographic;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Standard;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// Describes how one map layer is drawn and edited. Every public constructor chains to the
    /// private parameterless one, so any property a constructor does not set keeps the defaults
    /// assigned there.
    /// </summary>
    public class MapLayerDefinition
    {
        /// <summary>
        /// This constructor is used for :
        /// - images
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="image"></param>
        public MapLayerDefinition(FeatureType featureType, string name, Image image) : this(featureType, name)
        {
            Image = image;
        }

        /// <summary>
        /// This constructor is used for :
        /// - lines
        /// - points
        /// - polytypes
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="color"></param>
        public MapLayerDefinition(FeatureType featureType, string name, Color color) : this(featureType, name)
        {
            Color = color;
        }

        /// <summary>
        /// This constructor is used for :
        /// - lines
        /// - points
        /// - polytypes
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="color"></param>
        public MapLayerDefinition(FeatureType featureType, string name, Color color, bool selectable) : this(featureType, name, color)
        {
            // Runs after the colour constructor, so it overrides the default of true.
            Selectable = selectable;
        }

        /// <summary>
        /// This constructor is used for :
        /// - lines
        /// - points
        /// - polytypes
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="scheme"></param>
        public MapLayerDefinition(FeatureType featureType, string name, IFeatureScheme scheme) : this(featureType, name)
        {
            // Color keeps its Black default. The scheme is what is passed on for drawing.
            Scheme = scheme;
        }

        /// <summary>
        /// This constructor is used for :
        /// - lines
        /// - points
        /// - polytypes
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="scheme"></param>
        public MapLayerDefinition(FeatureType featureType, string name, IFeatureScheme scheme, bool allowMoveFeature) : this(featureType, name, scheme)
        {
            AllowMoveFeature = allowMoveFeature;
        }

        /// <summary>
        /// This constructor is used for :
        /// - lines
        /// - points
        /// - polytypes
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="name"></param>
        /// <param name="scheme"></param>
        public MapLayerDefinition(FeatureType featureType, string name, IFeatureScheme scheme, bool useDynamicVisibility, double dynamicVisibilityWidth, DynamicVisibilityMode dynamicVisibilityMode) : this(featureType, name, scheme)
        {
            // This is the only constructor that sets dynamic visibility. All other constructors
            // leave it off with width 100000 and mode ZoomedIn.
            UseDynamicVisibility = useDynamicVisibility;
            DynamicVisibilityWidth = dynamicVisibilityWidth;
            DynamicVisibilityMode = dynamicVisibilityMode;
        }


        #region Properties
        /// <summary>
        /// Defaults: the layer is selectable and cannot be edited or moved. AllowConnectingFeature
        /// and HasSearchTree are left false, and SnapRule and EnabledRule are left null.
        /// </summary>
        private MapLayerDefinition()
        {
            Selectable = true;
            DynamicVisibilityMode = DynamicVisibilityMode.ZoomedIn;
            DynamicVisibilityWidth = 100000.0;
            UseDynamicVisibility = false;
            AllowDeleteFeature = false;
            AllowAddNewFeature = false;
            AllowMoveFeature = false;
            Movable = false;
            Scheme = null;
            Image = null;
            Color = Color.Black;
        }

        /// <summary>
        /// this() runs first, so FeatureType and Name are set on top of the defaults.
        /// </summary>
        private MapLayerDefinition(FeatureType featureType, string name)
            : this()
        {
            FeatureType = featureType;
            Name = name;
        }

        public FeatureType FeatureType { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public Color Color { get; set; }
        public IFeatureScheme Scheme { get; set; }
        public bool Selectable { get; set; }
        public bool Movable { get; set; }
        public bool AllowMoveFeature { get; set; }
        public bool AllowAddNewFeature { get; set; }
        public bool AllowDeleteFeature { get; set; }
        public bool AllowConnectingFeature { get; set; }
        public Func<IGeographicPoint, IGeographic> SnapRule { get; set; }
        public BoolDelegate EnabledRule { get; set; }
        #endregion

        #region Dynamic visibility properties

        /// <summary>
        /// These have private setters, so after construction only the constructor above can change
        /// them.
        /// </summary>
        public bool UseDynamicVisibility { get; private set; }
        public double DynamicVisibilityWidth { get; private set; }
        public DynamicVisibilityMode DynamicVisibilityMode { get; private set; }
        public bool HasSearchTree { get; set; }

        #endregion
    }
}
