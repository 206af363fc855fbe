// Stand-in for the DevExpress UI library: appearance, images, tool tips, menus, look and feel, on
// Windows Forms. Only what the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Imitates DevExpress appearance, formatting, image list, tool tip, menu, localization, layout
    /// serialization, look-and-feel and skin types with thin Windows Forms and System.Drawing code.
    /// Appearances paint with plain GDI+ brushes, tool tips are shown through a Windows Forms
    /// ToolTip, and popup menus are rebuilt as a ContextMenuStrip each time they are shown.
    /// </summary>
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum ToolTipLocation { Default, BottomLeft, BottomRight, BottomCenter, TopLeft, TopRight, TopCenter, LeftTop, LeftBottom, LeftCenter, RightTop, RightBottom, RightCenter }

    /// <summary>Formats values for display: a .NET format string applied to numbers or dates.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (FormatType != FormatType.None && value is IFormattable f && !string.IsNullOrEmpty(FormatString))
            {
                return FormatString.Contains("{") ? string.Format(Format, FormatString, value) : f.ToString(FormatString, Format);
            }
            return Convert.ToString(value);
        }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }

        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            format.Alignment = HAlignment == HorzAlignment.Far ? StringAlignment.Far : HAlignment == HorzAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            format.LineAlignment = VAlignment == VertAlignment.Top ? StringAlignment.Near : VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (WordWrap != WordWrap.Wrap) format.FormatFlags |= StringFormatFlags.NoWrap;
            format.Trimming = StringTrimming.EllipsisCharacter;
            return format;
        }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
    }

    /// <summary>Colours, font and text layout of a control part; setting a colour turns its Use flag on.</summary>
    public class AppearanceObject
    {
        private Color backColor, foreColor, borderColor;
        private Font font;
        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; Changed?.Invoke(this, EventArgs.Empty); } }
        /// <summary>
        /// BackColor2 is stored, but FillRectangle and DrawString never read it, so no gradient is
        /// drawn. DevExpress uses it as the second colour of a gradient fill.
        /// </summary>
        public Color BackColor2 { get; set; }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; Changed?.Invoke(this, EventArgs.Empty); } }
        public Font Font { get => font ?? Control.DefaultFont; set { font = value; Options.UseFont = value != null; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image Image { get; set; }
        public TextOptions GetTextOptions() => TextOptions;
        public StringFormat GetStringFormat() => TextOptions.GetStringFormat();
        public Color GetForeColor() => foreColor.IsEmpty ? SystemColors.ControlText : foreColor;

        /// <summary>
        /// Only the three colours, the font and the text alignment are copied, straight into the
        /// fields. Options flags, BackColor2 and Image keep their old values, so a copy of a
        /// coloured appearance still has UseBackColor false unless it was set before. DevExpress
        /// Assign copies the whole appearance, options included.
        /// </summary>
        public void Assign(AppearanceObject source)
        {
            backColor = source.backColor; foreColor = source.foreColor; borderColor = source.borderColor; font = source.font;
            TextOptions.HAlignment = source.TextOptions.HAlignment; TextOptions.VAlignment = source.TextOptions.VAlignment; TextOptions.WordWrap = source.TextOptions.WordWrap;
            Changed?.Invoke(this, EventArgs.Empty);
        }


        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            using (var brush = new SolidBrush(GetForeColor())) cache.Graphics.DrawString(text, Font, brush, bounds, GetStringFormat());
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            if (!backColor.IsEmpty) using (var brush = new SolidBrush(backColor)) cache.Graphics.FillRectangle(brush, bounds);
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>Wraps a Graphics for custom draw handlers.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
        /// <summary>
        /// Each call creates a new brush or pen, and Dispose frees nothing, so the caller owns and
        /// must dispose what it gets. DevExpress GraphicsCache hands out cached brushes and pens
        /// that it disposes itself.
        /// </summary>
        public Brush GetSolidBrush(Color color) => new SolidBrush(color);
        public Pen GetPen(Color color) => new Pen(color);
        public void FillRectangle(Brush brush, Rectangle r) => Graphics.FillRectangle(brush, r);
        public void FillRectangle(Color color, Rectangle r) { using (var b = new SolidBrush(color)) Graphics.FillRectangle(b, r); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat format) => Graphics.DrawString(s, font, brush, r, format);
        public void Dispose() { }
    }

    /// <summary>Keyboard shortcut of an editor button or menu item.</summary>
    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public override string ToString() => Key == Keys.None ? "" : new KeysConverter().ConvertToString(Key);
    }

    /// <summary>The serialised form of an image collection in a form's resources.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    /// <summary>A list of images, addressed by index, shared by bars, trees and buttons.</summary>
    public partial class ImageCollection : Component
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageList.ImageCollection Images => ImageList.Images;
        public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public Color TransparentColor { get => ImageList.TransparentColor; set => ImageList.TransparentColor = value; }

        public ImageCollectionStreamer ImageStream
        {
            get { var s = new ImageCollectionStreamer(); foreach (Image i in Images) s.Images.Add(i); return s; }
            set { if (value != null) foreach (var i in value.Images) Images.Add(i); }
        }

        public void AddImage(Image image) => Images.Add(image);
        public void Clear() => Images.Clear();
        public void AddImage(Image image, string name) => Images.Add(name, image);

        public static Image GetImage(object images, int index)
        {
            var list = images as ImageCollection;
            if (list != null && index >= 0 && index < list.Images.Count) return list.Images[index];
            var il = images as ImageList;
            return il != null && index >= 0 && index < il.Images.Count ? il.Images[index] : null;
        }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
        public Image Image { get; set; }
    }
    public class ToolTipTitleItem : ToolTipItem { }
    public class ToolTipSeparatorItem : ToolTipItem { }

    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public ToolTipTitleItem AddTitle(string text) { var i = new ToolTipTitleItem { Text = text }; Add(i); return i; }
        public ToolTipItem Add(string text) { var i = new ToolTipItem { Text = text }; Add(i); return i; }
        public ToolTipSeparatorItem AddSeparator() { var i = new ToolTipSeparatorItem(); Add(i); return i; }
    }

    /// <summary>A tool tip of several items; shown as their joined text.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public int MaxWidth { get; set; }
        public bool IsEmpty => Items.Count == 0;
        public override string ToString() => string.Join(Environment.NewLine, Items.Select(i => i is ToolTipSeparatorItem ? "" : i.Text));
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public Control SelectedControl { get; set; }
        public bool Show { get; set; } = true;
    }




    /// <summary>Shows hints at the mouse position with a Windows Forms tool tip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        public static ToolTipController DefaultController { get; } = new ToolTipController();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        public int AutoPopDelay { get => toolTip.AutoPopDelay; set => toolTip.AutoPopDelay = value; }
        /// <summary>
        /// ShowHint ignores this value and always places the hint 12 by 16 pixels below and right
        /// of the given point. DevExpress positions the hint according to it.
        /// </summary>
        public ToolTipLocation ToolTipLocation { get; set; }
        public event EventHandler<ToolTipControllerShowEventArgs> BeforeShow;

        public ToolTipControllerShowEventArgs CreateShowArgs() => new ToolTipControllerShowEventArgs();

        public void ShowHint(string text) => ShowHint(text, Control.MousePosition);
        public void ShowHint(string text, Point screenPosition) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text }, screenPosition);
        public void ShowHint(string text, string title) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text, Title = title }, Control.MousePosition);
        public void ShowHint(ToolTipControllerShowEventArgs args) => ShowHint(args, Control.MousePosition);

        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenPosition)
        {
            BeforeShow?.Invoke(this, args);
            if (!args.Show) return;
            var owner = args.SelectedControl ?? Form.ActiveForm;
            if (owner == null) return;
            // A SuperToolTip is flattened to its items' text joined by new lines, with separators
            // as empty lines. MaxWidth and item images are ignored, whereas DevExpress draws the
            // items as a formatted tip.
            string text = args.SuperTip != null && !args.SuperTip.IsEmpty ? args.SuperTip.ToString() : args.ToolTip;
            toolTip.ToolTipTitle = args.Title ?? "";
            toolTip.Show(text ?? "", owner, owner.PointToClient(screenPosition + new Size(12, 16)), AutoPopDelay > 0 ? AutoPopDelay : 5000);
            lastOwner = owner;
        }

        private Control lastOwner;
        public void HideHint() { if (lastOwner != null) toolTip.Hide(lastOwner); }


        protected override void Dispose(bool disposing) { if (disposing) toolTip.Dispose(); base.Dispose(disposing); }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item; clicking it raises Click.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Keys Shortcut { get; set; }
        public event EventHandler Click;
        public void GenerateClickEvent() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image, (s, e) => GenerateClickEvent()) { Enabled = Enabled, Visible = Visible, Tag = this };
            return item;
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem> { }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible };
            DXPopupMenu.Fill(item.DropDownItems, Items);
            return item;
        }
    }

    /// <summary>A context menu, shown as a Windows Forms context menu strip.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(EventHandler beforePopup) { if (beforePopup != null) BeforePopup += beforePopup; }
        public event EventHandler BeforePopup;

        internal static void Fill(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var i in items)
            {
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }

        public void ShowPopup(Control control, Point point)
        {
            BeforePopup?.Invoke(this, EventArgs.Empty);
            var strip = new ContextMenuStrip();
            Fill(strip.Items, Items);
            strip.Show(control, point);
        }
    }

}

namespace DevExpress.Utils.Localization
{
    /// <summary>Base of the string tables: hands out the string of an id from the active localizer.</summary>
    public abstract class XtraLocalizer<T> where T : struct
    {
        private readonly Dictionary<T, string> strings = new Dictionary<T, string>();
        protected XtraLocalizer() { PopulateStringTable(); }
        protected virtual void PopulateStringTable() { }
        protected void AddString(T id, string text) => strings[id] = text;
        public virtual string GetLocalizedString(T id) => strings.TryGetValue(id, out var s) ? s : id.ToString();
        public abstract XtraLocalizer<T> CreateResXLocalizer();
    }

    /// <summary>A string table with an active instance per id type.</summary>
    public abstract class XtraResXLocalizer<T> : XtraLocalizer<T> where T : struct
    {
        public static XtraLocalizer<T> Active { get; set; }
    }
}

namespace DevExpress.Utils.Serializing
{
    public class XtraObjectInfo
    {
        public XtraObjectInfo(string name, object instance) { Name = name; Instance = instance; }
        public string Name { get; }
        public object Instance { get; }
    }

    /// <summary>The name/value pairs read from a layout file.</summary>
    public class XtraPropertyCollection : Dictionary<string, string> { }

    /// <summary>Saves and restores the public properties of an object as XML.</summary>
    public class XmlXtraSerializer
    {
        protected XtraObjectInfo[] CreateXtraObjectInfoArray(object obj) => new[] { new XtraObjectInfo(obj.GetType().Name, obj) };

        /// <summary>Reads the property elements of a layout file.</summary>
        protected XtraPropertyCollection Deserialize(string path, string appName, XtraObjectInfo[] objects)
        {
            var result = new XtraPropertyCollection();
            foreach (var e in System.Xml.Linq.XElement.Load(path).Elements("property")) result[(string)e.Attribute("name") ?? ""] = e.Value;
            return result;
        }

        /// <summary>
        /// Only public read-write properties of primitive, string or enum type are written, as flat
        /// property elements converted with the invariant culture. The DevExpress serializer writes
        /// its own layout format, which includes nested objects and collections.
        /// </summary>
        public virtual bool SerializeObject(object obj, string path, string appName)
        {
            var doc = new System.Xml.Linq.XElement("XtraSerializer", new System.Xml.Linq.XAttribute("application", appName ?? ""));
            foreach (var p in obj.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string) || p.PropertyType.IsEnum)))
            {
                doc.Add(new System.Xml.Linq.XElement("property", new System.Xml.Linq.XAttribute("name", p.Name), Convert.ToString(p.GetValue(obj, null), System.Globalization.CultureInfo.InvariantCulture)));
            }
            doc.Save(path);
            return true;
        }

        public virtual void DeserializeObject(object obj, string path, string appName)
        {
            var doc = System.Xml.Linq.XElement.Load(path);
            foreach (var e in doc.Elements("property"))
            {
                var p = obj.GetType().GetProperty((string)e.Attribute("name"));
                if (p == null || !p.CanWrite) continue;
                object v = p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, e.Value) : Convert.ChangeType(e.Value, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
                p.SetValue(obj, v, null);
            }
        }
    }
}


namespace DevExpress.Utils.Serializing.Helpers
{
    public static class DeserializeHelper
    {
        public static string GetLayoutVersion(XtraPropertyCollection properties) => properties != null && properties.TryGetValue("LayoutVersion", out var v) ? v : "";
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>The visual style of a control; stored, the Windows Forms controls draw as usual.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public string SkinName { get; set; } = "Default";
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public event EventHandler StyleChanged;
        public void SetDefaultStyle() { Style = LookAndFeelStyle.Skin; SkinName = "Default"; StyleChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    public interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
    }
}

namespace DevExpress.Skins
{

    public class SkinColor
    {
        public Color BackColor { get; set; } = SystemColors.Control;
    }

    public class SkinElement
    {
        public SkinColor Color { get; } = new SkinColor();
    }

    /// <summary>The colours of a skin's elements; all elements use the system colours here.</summary>
    public class Skin
    {
        private readonly Dictionary<string, SkinElement> elements = new Dictionary<string, SkinElement>();
        public SkinElement this[string name] => elements.TryGetValue(name, out var e) ? e : elements[name] = new SkinElement();
    }

    public static class DockingSkins
    {
        public const string SkinDocumentGroupTabHeader = "DocumentGroupTabHeader";
        private static readonly Skin skin = new Skin();
        /// <summary>
        /// The argument is ignored, and one shared Skin is returned whose elements all have the
        /// Control system colour as their back colour. DevExpress returns the skin that is active
        /// for the given look and feel.
        /// </summary>
        public static Skin GetSkin(object lookAndFeel) => skin;
    }

    /// <summary>Named skins the look and feel can switch to.</summary>
    public static class SkinManager
    {
        /// <summary>
        /// This does nothing here. DevExpress turns on skinned title bars for its forms.
        /// </summary>
        public static void EnableFormSkins() { }
        public static List<string> Skins { get; } = new List<string> { "Default" };
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// Adds the single name "Bonus" on each call, so a second call adds a duplicate. DevExpress
        /// registers the bonus skins under their own names.
        /// </summary>
        public static void Register() { Skins.SkinManager.Skins.Add("Bonus"); }
    }
}

namespace DevExpress.Data
{
    /// <summary>Rows and fields of a data source (list, list source, typed list or one object).</summary>
    internal static class ListHelper
    {
        public static System.Collections.IList GetList(object dataSource)
        {
            if (dataSource is IListSource source) dataSource = source.GetList();
            if (dataSource is System.Collections.IList list) return list;
            if (dataSource is System.Collections.IEnumerable items && !(dataSource is string)) return items.Cast<object>().ToList();
            return dataSource == null ? new List<object>() : new List<object> { dataSource };
        }

        public static PropertyDescriptorCollection GetItemProperties(object dataSource)
        {
            var list = GetList(dataSource);
            if (list is ITypedList typed) return typed.GetItemProperties(null);
            var type = list.GetType().GetInterfaces().Concat(new[] { list.GetType() }).Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
            if (type == null || type == typeof(object)) type = list.GetType().GetProperty("Item", new[] { typeof(int) })?.PropertyType;
            if ((type == null || type == typeof(object)) && list.Count > 0 && list[0] != null) type = list[0].GetType();
            return type == null || type == typeof(object) ? new PropertyDescriptorCollection(new PropertyDescriptor[0]) : TypeDescriptor.GetProperties(type);
        }
    }

    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() { }
        public SelectionChangedEventArgs(System.ComponentModel.CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public System.ComponentModel.CollectionChangeAction Action { get; }
        public int ControllerRow { get; } = -1;
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

