/*
 * Adapts one UI component to one bound property, so binding code can drive any wrapped control,
 * menu item or report part the same way. The component is fixed at construction, and the property
 * info arrives through Initialize, which must run before any helper that reads propInfo. The
 * value, domain, state, label and color hooks do nothing here. Subclasses override the hooks their
 * component supports and report user activity through the protected Raise methods behind
 * ActionPerformed, Leave and ValueChanged. Shared helpers format values, run file and folder
 * dialogs, parse numeric text and build per-item property infos for collection domains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class ComponentBinding:Component
    {
        #region Fields

        /// <summary>
        /// Null until Initialize stores it.
        /// </summary>
        protected BindPropertyInfo propInfo;

        #endregion

        #region Events

        public event EventHandler<EventArgs> ActionPerformed;
        public event EventHandler<EventArgs> Leave;
        public event EventHandler<EventArgs> ValueChanged;

        #endregion

        #region Constructors

        public ComponentBinding(Component component)
        {
            Component = component;
        }
        #endregion
        #region Public properties

        public Component Component { get; private set; }

        public virtual bool IsTransparant { get { return false; } }
        public virtual HandleType HandleDelayed{ get { return HandleType.Immediate; } }
        public virtual bool HasDomain { get { return false; } }

        #endregion

        #region Methods

        public virtual void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            propInfo = propertyInfo;
        }

        /// <summary>
        /// The root type is ignored and the call falls through to the two-argument overload, so a
        /// subclass only needs to override that one.
        /// </summary>
        public virtual void Initialize(BindPropertyInfo propertyInfo, Type rootObjectType, params string[] properties)
        {
            Initialize(propertyInfo, properties);
        }

        public virtual void SetTrueMapping(object trueMapping)
        {
        }

        public virtual void SetValue(object value)
        {
        }

        public virtual void SetValue(object value, object parent)
        {
            SetValue(value);
        }

        public virtual void SetDomain(ICollection collection)
        {
        }

        public virtual object GetValue()
        {
            return null;
        }

        public virtual void SetVisible(bool visible)
        {
        }

        public virtual void SetEnabled(bool enabled)
        {
        }

        public virtual void SetLabel(string text)
        {
        }

        public virtual void SetDescription(string description)
        {
        }

        public virtual void SetForegroundColor(Color color)
        {
        }

        public virtual void SetBackgroundColor(Color color)
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void Invalidate()
        {
        }

        public virtual void RegisterSelectionAssignment(Component targetComponent)
        {
        }

        /// <summary>
        /// A component that is not a Control is left unchanged, without error.
        /// </summary>
        public virtual void SetControlColors(Color fore, Color back)
        {
            var control = this.Component as Control;
            if (control!=null)
            {
                control.ForeColor = fore;
                control.BackColor = back;
            }
        }

        /// <summary>
        /// The null check keeps an event with no subscribers from throwing.
        /// </summary>
        protected void RaiseValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        protected internal void RaiseLeave()
        {
            if (Leave != null)
            {
                Leave(this, new EventArgs());
            }
        }

        protected void RaiseActionPerformed()
        {
            if (ActionPerformed != null)
            {
                ActionPerformed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Finds a collection's item type in three steps: the type's own first generic argument,
        /// then the argument of an IList&lt;T&gt; it implements, then the same search on its base
        /// type. List&lt;string&gt; gives string, and Dictionary&lt;int,string&gt; gives int, its
        /// first argument. int[] has no generic arguments but implements IList&lt;int&gt;, so it
        /// gives int. A type with none of these climbs to object, whose null base type ends the
        /// search with null.
        /// </summary>
        protected Type GetGenericType(Type type)
        {
            var p = type.GetGenericArguments();
            if (p.Length > 0)
            {
                return p[0];
            }

            var enumInterface =
                type.GetInterfaces().FirstOrDefault(i => i.IsGenericType &&
                                                         i.GetGenericTypeDefinition() == typeof(IList<>));

            if (enumInterface != null)
            {
                return enumInterface.GetGenericArguments()[0];
            }

            var baseType = type.BaseType;
            if (baseType == null)
            {
                return null;
            }

            return GetGenericType(baseType);
        }

        /// <summary>
        /// Null becomes an empty string and an enum goes through DisplayItem. A formattable value
        /// uses the property's format when there is one, so 3.14159 with format F2 gives 3.14. Any
        /// other value uses its own ToString.
        /// </summary>
        protected string ValueToString(object value)
        {
            if (value == null)
            {
                return "";
            }

            if (value is Enum)
            {
                return new DisplayItem(value as Enum).ToString();
            }

            if (value is IFormattable && propInfo.GetFormat(null) != null)
            {
                return (value as IFormattable).ToString(propInfo.GetFormat(null), null);
            }

            return value.ToString();
        }

        /// <summary>
        /// If Context.IsVisible for the property name plus Popup is false, the result is false.
        /// Otherwise a visible property gives true, and a hidden one gives true only when that
        /// Context answer is exactly true. A null property info gives false.
        /// </summary>
        protected bool IsAssociatedPropertyVisible(object source, BindPropertyInfo associatedPropertyInfo)
        {
            if (associatedPropertyInfo != null)
            {
                if (Context.IsVisible(source, associatedPropertyInfo.Name + "Popup") != false)
                {
                    if (!associatedPropertyInfo.IsVisible(source))
                    {
                        return Context.IsVisible(source, associatedPropertyInfo.Name + "Popup") == true;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick a file or folder for a FileSystemInfo-typed property of source and
        /// writes the choice back. The current value's full path seeds the dialog. A non-empty
        /// result is stored as a new FileInfo or DirectoryInfo, and an empty result stores null.
        /// Cancelling returns the old path, so the property gets a new object for the same path, or
        /// null if it had none.
        /// </summary>
        protected void EditFileInfo(object source, BindPropertyInfo propertyInfo)
        {
            bool isDirectory;

            string format = "";
            if (source is IDescriptive)
            {
                format = (source as IDescriptive).GetFormat(propertyInfo.Name);
            }
            else
            {
                format = AttributesExtensionHelper.GetFormat(propertyInfo);
            }
            // && binds tighter than ||, so a DirectoryInfo property always gets a folder dialog. A
            // FileSystemInfo property gets one only when its format is directory or folder, in any
            // letter case. Any other type, such as FileInfo, gets a file dialog.
            isDirectory = propertyInfo.PropertyType == typeof (DirectoryInfo)||
                          propertyInfo.PropertyType == typeof (FileSystemInfo) &&
                          (format.ToLower() == "directory" || format.ToLower() == "folder");


            var fileSystemInfo = (FileSystemInfo) propertyInfo.GetValue(source, null);

            string fileName = fileSystemInfo != null ? fileSystemInfo.FullName : "";

            // The dialog's filter comes from propertyInfo.GetFormat(source), not from the format
            // read above for the directory test.
            string result = EditFileInfo(fileName, propertyInfo.GetFormat(source), propertyInfo.GetLabel(source),
                                         propertyInfo.GetDescription(source), isDirectory);

            if (!string.IsNullOrEmpty(result))
            {
                fileSystemInfo = !isDirectory ? (FileSystemInfo)new FileInfo(result) : new DirectoryInfo(result);
            }
            else
            {
                fileSystemInfo = null;
            }

            propertyInfo.SetValue(source, fileSystemInfo, null);
        }

        protected string EditFileInfo(string value, string format, string label, string description, bool isDirectory)
        {
            if (isDirectory)
            {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                if (!string.IsNullOrEmpty(label))
                    folderDialog.Description = label;
                // Browsing starts at My Computer. The last folder chosen in any folder dialog is
                // reselected if it still exists, and each OK saves the new choice to the user
                // settings.
                folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                var folderPath = Properties.Settings.Default.LastFolderPath;
                if (!string.IsNullOrWhiteSpace(folderPath)
                    && Directory.Exists(folderPath))
                {
                    folderDialog.SelectedPath = folderPath;
                }

                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    var selectedPath = folderDialog.SelectedPath;
                    Properties.Settings.Default.LastFolderPath = selectedPath;
                    Properties.Settings.Default.Save();
                    return selectedPath;
                }

                return value;
            }
            else
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                // False keeps the classic file dialog instead of the Vista-style one.
                fileDialog.AutoUpgradeEnabled = false;
                if (!string.IsNullOrEmpty(label))
                    fileDialog.Title = label;
                // The format is used verbatim as the filter, so it must follow the
                // Description|*.ext pattern; OpenFileDialog rejects a malformed filter with an
                // ArgumentException.
                if (!string.IsNullOrEmpty(format))
                    fileDialog.Filter = format;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // The current path is split so the dialog opens in its folder with the file
                    // name preselected; typed text that is no valid path preselects nothing.
                    try
                    {
                        FileInfo fileInfo = new FileInfo(value);
                        fileDialog.InitialDirectory = fileInfo.DirectoryName;
                        fileDialog.FileName = fileInfo.Name;
                    }
                    catch (Exception e) when (e is ArgumentException || e is PathTooLongException || e is NotSupportedException)
                    {
                    }
                }

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    return fileDialog.FileName;
                }

                return value;
            }
        }

        /// <summary>
        /// Strips trailing exponent markers so text caught mid-typing still parses: "1.5e" becomes
        /// "1.5" and "2E-" becomes "2", while "1e5" stays whole. Text made only of E, e, + and -
        /// becomes empty and fails to parse.
        /// </summary>
        protected string GetDoubleString(string text)
        {
            return text.TrimEnd(new[] {'E', 'e', '+', '-'}).Trim();
        }

        protected bool HasValidNumericValue(string text)
        {
            double result;
            return Double.TryParse(GetDoubleString(text), out result);
        }

        /// <summary>
        /// Same parse as HasValidNumericValue, but failure gives NaN, which callers must test with
        /// double.IsNaN because NaN never equals itself.
        /// </summary>
        protected double GetNumericValue(string text)
        {
            double result;
            return Double.TryParse(GetDoubleString(text), out result) ? result : Double.NaN;
        }

        /// <summary>
        /// Builds one DictionaryPropertyInfo per item of domain, indexed 0, 1, 2 in enumeration
        /// order; a null domain gives an empty list. CurrentValue is looked up on the array's
        /// element type, or else on the last generic argument, so Dictionary&lt;string,int&gt; uses
        /// int.
        /// </summary>
        protected List<BindPropertyInfo> GetDictionaryProperties(ICollection domain, BindPropertyInfo dynamicPropertyInfo)
        {
            var list = new List<BindPropertyInfo>();
            if (domain != null)
            {
                int index = 0;
                foreach (object item in domain)
                {

                    if (dynamicPropertyInfo.PropertyType.IsArray)
                    {
                        BindPropertyInfo valuePropertyInfo =
                            PropertyInfoSupport.GetPropertyInfo(dynamicPropertyInfo.PropertyType.GetElementType(),
                                                                "CurrentValue");
                        list.Add(new DictionaryPropertyInfo(dynamicPropertyInfo, valuePropertyInfo, index++, item));
                    }
                    else
                    {
                        int length = dynamicPropertyInfo.PropertyType.GetGenericArguments().Length;
                        BindPropertyInfo valuePropertyInfo =
                            PropertyInfoSupport.GetPropertyInfo(dynamicPropertyInfo.PropertyType.GetGenericArguments()[length - 1],
                                                                "CurrentValue");

                        list.Add(new DictionaryPropertyInfo(dynamicPropertyInfo, valuePropertyInfo, index++, item));
                    }
                }
            }
            return list;
        }

        #endregion
    }
}
