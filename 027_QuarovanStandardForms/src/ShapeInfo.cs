using System;
using System.ComponentModel;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Shape properties to show in SpatialEditor
    /// </summary>
    public class ShapeInfo : IVisibleEnabled, IComparable
    {
        /// <summary>
        /// The user setting starts visible and is only used while Visible is null.
        /// </summary>
        bool userVisible = true;
        /// <summary>
        /// Null means the user has made no choice, so the label follows the selection.
        /// </summary>
        bool? userLabelVisible;

        /// <summary>
        /// Name of the node.
        /// </summary>
        [Label("Name")]
        [ReadOnly(true)]
        [PropertyOrder(1, 1)]
        public string Name { get; set; } = "";

        /// <summary>
        /// Forced shape visibity. Use null for user setting.
        /// </summary>
        [Browsable(false)]
        public bool? Visible { get; set; } = true;

        /// <summary>
        /// Allow selection of node
        /// </summary>
        [Browsable(false)]
        public bool AllowSelect { get; set; } = true;

        /// <summary>
        /// Allow hover of node
        /// </summary>
        [Browsable(false)]
        public bool AllowHover { get; set; } = true;

        /// <summary>
        /// Allow user to edit location of node 
        /// </summary>
        [Browsable(false)]
        public bool AllowEdit { get; set; } = true;

        /// <summary>
        /// Allow user to delete node
        /// </summary>
        [Browsable(false)]
        public bool AllowDelete { get; set; } = true;

        /// <summary>
        /// Forced shape label visibity. Use null for user setting.
        /// </summary>
        [Browsable(false)]
        public bool? LabelVisible { get; set; }

        /// <summary>
        /// Visibility as set by user.
        /// </summary>
        [Label("Visible")]
        [PropertyOrder(1, 2)]
        public bool UserVisible
        {
            get { return userVisible; }
            // SpatialEditor must be assigned before this setter runs, or the Refresh call throws.
            set { userVisible = value; this.SpatialEditor.Refresh(); }
        }

        /// <summary>
        /// Label visibility as set by user.
        /// </summary>
        [Label("Label\nvisible")]
        [PropertyOrder(1, 3)]
        [Clearable]
        public bool? UserLabelVisible
        {
            get { return userLabelVisible; }
            // SpatialEditor must be assigned before this setter runs, or the Refresh call throws.
            set { userLabelVisible = value; this.SpatialEditor.Refresh(); }
        }

        /// <summary>
        /// SpatialEditor
        /// </summary>
        [Browsable(false)]
        public SpatialEditor SpatialEditor { get; set; }

        /// <summary>
        /// Return whether the shape is visible.
        /// </summary>
        /// <returns></returns>
        public bool IsVisible()
        {
            // A forced value always wins over the user setting.
            if (this.Visible.HasValue)
            {
                return this.Visible.Value;
            }
            else
            {
                return this.UserVisible;
            }
        }

        /// <summary>
        /// Label visibility considering both setting and user property.
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        public bool IsLabelVisible(bool selected)
        {
            // A hidden shape never shows its label, whatever the label settings say.
            if (!this.IsVisible())
            {
                return false;
            }
            if (this.LabelVisible.HasValue)
            {
                return this.LabelVisible.Value;
            }
            else
            {
                // With no forced value, true shows the label, false hides it, and null shows it
                // only while the shape is selected.
                return (this.UserLabelVisible == true) ||
                    (!this.UserLabelVisible.HasValue && selected);
            }
        }

        /// <summary>
        /// Compare by name
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // This throws if obj is not a ShapeInfo; a null Name on this side also throws.
            return this.Name.CompareTo(((ShapeInfo)obj).Name);
        }

        /// <summary>
        /// Check if property is enabled.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool IsEnabled(string property)
        {
            // Only the Name property is shown read-only; every other property is editable.
            return property != "Name";
        }

        /// <summary>
        /// Check if property is visible.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool IsVisible(string property)
        {
            // The user label setting is hidden when the shape is hidden or the label is forced,
            // because then it would have no effect.
            if (property == "UserLabelVisible")
            {
                if (this.IsVisible())
                {
                    return !this.LabelVisible.HasValue;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
