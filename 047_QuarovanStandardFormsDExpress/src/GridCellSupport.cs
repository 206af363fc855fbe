/*
 * Static helpers that move values between bound objects and DevExpress grid cells. GetValueForCell
 * turns a property's user value into what a cell editor shows: associated values for popup
 * editors, DisplayItem wrappers for enums, text for file system objects and null for NaN.
 * CanParse, CanConvert and GetFileSystemValue decide how edited cell values map back to property
 * types. SetCellColors applies the property's colors during custom cell drawing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class GridCellSupport
    {
        /// <summary>
        /// Builds a FileInfo or DirectoryInfo from the value's text to match the requested target
        /// type; empty text yields null, and any other target type throws ArgumentException.
        /// </summary>
        public static FileSystemInfo GetFileSystemValue(object value, Type targetType)
        {
            if (targetType == typeof (FileInfo))
            {
                return String.IsNullOrEmpty(value.ToString()) ? null : new FileInfo(value.ToString());
            }
            if (targetType == typeof (DirectoryInfo))
            {
                return String.IsNullOrEmpty(value.ToString()) ? null : new DirectoryInfo(value.ToString());
            }
            // For the base type the kind is chosen from the text: "report.txt" contains a dot and
            // becomes a FileInfo, while "output" has none and becomes a DirectoryInfo.
            if (targetType == typeof (FileSystemInfo))
            {
                if (String.IsNullOrEmpty(value.ToString()))
                {
                    return null;
                }
                return value.ToString().Contains(".") ? (FileSystemInfo) new FileInfo(value.ToString()) : new DirectoryInfo(value.ToString());
            }

            throw new ArgumentException("Logic in file system info");
        }

        /// <summary>
        /// True only when a string was entered, the target type implements IParse and the
        /// property's current value on source is an IParse instance.
        /// </summary>
        public static bool CanParse(object value, BindPropertyInfo propertyInfo, object source, Type targetType)
        {
            return value is string && typeof(IParse).IsAssignableFrom(targetType) && propertyInfo.GetValue(source, null) is IParse;
        }
        
        /// <summary>
        /// True for a non-null value that is not already an instance of the target type, when the
        /// target is a primitive or DateTime.
        /// </summary>
        public static bool CanConvert(object value, Type targetType)
        {
            return value != null && value.GetType() != targetType && !targetType.IsInstanceOfType(value)
            && (targetType.IsPrimitive || targetType.Equals(typeof(DateTime)));
        }
        
        public static object GetValueForCell(RepositoryItem repositoryItem, BindPropertyInfo propertyInfo, object source)
        {
            var userValue = propertyInfo.GetUserValue(source);

            // Popup editors for IAssociatedProperty values show the associated property's value
            // instead of the value itself.
            if (repositoryItem is RepositoryItemPopupContainerEdit)
            {

                IAssociatedProperty dataWithAssociatedProperty;
                if ((dataWithAssociatedProperty = userValue as IAssociatedProperty) != null)
                {
                    userValue = GetAssociatedValue(dataWithAssociatedProperty, source, userValue);
                }
            }

            // Enums are wrapped in DisplayItem, the form the enum combo box columns work with.
            if (userValue is Enum)
            {
                userValue = new DisplayItem((Enum)userValue);
            }

            if (userValue is FileSystemInfo)
            {
                userValue = userValue.ToString();
            }

            // NaN is passed on as null, so the cell gets no value.
            if (userValue is double && double.IsNaN((double) userValue))
            {
                userValue = null;
            }

            return userValue;
        }

        /// <summary>
        /// Returns currentColumnUserData unchanged unless the associated property exists and is
        /// visible for source. In that case its user value replaces it, and a double is turned into
        /// text using the format that property picks for that value.
        /// </summary>
        private static object GetAssociatedValue(IAssociatedProperty dataWithAssociatedProperty, object source, object currentColumnUserData)
        {
            var associatedInfo = dataWithAssociatedProperty.GetAssociatedPropertyInfo();
            if (associatedInfo != null && associatedInfo.IsAssociatedPropertyVisible(source))
            {
                currentColumnUserData = associatedInfo.GetUserValue(source);
                if (associatedInfo.PropertyType != typeof (double))
                {
                    return currentColumnUserData;
                }

                currentColumnUserData = ((double) currentColumnUserData).ToString(associatedInfo.GetFormatForValue((double) currentColumnUserData, source));
            }
            return currentColumnUserData;
        }

        public static void SetCellColors(object dataSource, BindPropertyInfo memberInfo, RowCellCustomDrawEventArgs e)
        {
            var foreColor = BindSupport.GetForeColor(null, dataSource, memberInfo);
            var backColor = BindSupport.GetBackColor(null, dataSource, memberInfo);

            // Color.Empty stands for no background color, so the cell background is left as drawn.
            if (!backColor.Equals(Color.Empty))
            {
                e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
            }

            // The fore color is assigned whatever BindSupport returns, including Color.Empty.
            e.Appearance.ForeColor = foreColor;
        }
    }
}
