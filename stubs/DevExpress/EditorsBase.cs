// Stand-in for the DevExpress UI library: the editor base classes, repository items (the settings
// of an editor, shared with grid columns) and their event types, on Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Imitates the editor layer of a UI library on Windows Forms: button, list item and
    /// event-argument types, an input-mask check, a base control with a tool tip, a value editor
    /// and its settings object. BaseEdit makes its RepositoryItem in its constructor and ties it
    /// back with SetOwner. Setting EditValue raises Changing on the editor and then on the
    /// settings, can be cancelled, and a flag blocks re-entry while the change handlers run.
    /// CreateEditor builds an editor through CreateEditorInstance, copies settings with Assign and
    /// passes the new editor's settings events on to this item's handlers. The collections renumber
    /// buttons or raise CollectionChanged, and BeginUpdate/EndUpdate batch that event.
    /// </summary>
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, DropDown, OK, Delete, Plus, Minus, Search, Clear, SpinUp, SpinDown }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum StyleIndeterminate { Unchecked, Grayed, Inactive }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
    public enum StringId { OK, Cancel, Apply, Yes, No, Abort, Retry, Ignore, None, CaptionError, InvalidValueText, XtraMessageBoxOkButtonText, XtraMessageBoxCancelButtonText, XtraMessageBoxYesButtonText, XtraMessageBoxNoButtonText, XtraMessageBoxAbortButtonText, XtraMessageBoxRetryButtonText, XtraMessageBoxIgnoreButtonText, TextEditMenuCopy, TextEditMenuCut, TextEditMenuPaste, TextEditMenuSelectAll, TextEditMenuDelete, TextEditMenuUndo, DateEditToday, DateEditClear }

    /// <summary>The table of the editors' own strings; replace Active to translate them.</summary>
    public class Localizer : Utils.Localization.XtraLocalizer<StringId>
    {
        public static Localizer Active { get; set; } = CreateDefaultLocalizer();
        public static Localizer CreateDefaultLocalizer() => new Localizer();
        public override Utils.Localization.XtraLocalizer<StringId> CreateResXLocalizer() => new Localizer();
        protected override void PopulateStringTable()
        {
            // Each string is the name of its id, so CaptionError gives "CaptionError", where the
            // library's default localizer returns readable English text.
            foreach (StringId id in Enum.GetValues(typeof(StringId))) AddString(id, id.ToString());
        }
    }

    /// <summary>A button at the right of an editor.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }
        /// <summary>
        /// The imageLocation, appearance and enableImageTransparency arguments are dropped here,
        /// while the library keeps them on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind, caption)
        {
            Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public Image Image { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public object Tag { get; set; }
        public int Index { get; internal set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal string Glyph
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "\u25BE";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "\u25B4";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "\u00D7";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Left: return "<";
                    case ButtonPredefines.Right: return ">";
                    default: return "...";
                }
            }
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;
        public int VisibleCount { get { int n = 0; foreach (var b in this) if (b.Visible) n++; return n; } }
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); Changed(); }
        private void Changed() { for (int i = 0; i < Count; i++) this[i].Index = i; CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A list of items that tells its owner when it changes.</summary>
    public class NotifyingCollection<T> : Collection<T>
    {
        public event EventHandler CollectionChanged;
        private int updates;
        public void AddRange(IEnumerable<T> items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void AddRange(T[] items) => AddRange((IEnumerable<T>)items);
        public void BeginUpdate() => updates++;
        public void EndUpdate() { if (--updates <= 0) { updates = 0; Changed(); } }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
        protected void Changed() { if (updates == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class ComboBoxItemCollection : NotifyingCollection<object>
    {
        public void AddRange(System.Collections.ICollection items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description;
    }

    public class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem>
    {
        public int GetItemIndexByValue(object value) { for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i; return -1; }
    }

    public class ImageListBoxItem
    {
        public ImageListBoxItem() { }
        public ImageListBoxItem(object value) { Value = value; }
        public ImageListBoxItem(object value, int imageIndex) { Value = value; ImageIndex = imageIndex; }
        public ImageListBoxItem(object value, string description, int imageIndex) : this(value, imageIndex) { Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value, bool accept) { Value = value; AcceptValue = accept; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object value, string text) { EditValue = value; DisplayText = text; }
        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object link) { EditValue = link; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value) { ErrorText = errorText; Value = value; }
        public string ErrorText { get; set; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    /// <summary>The input mask of a text editor: numeric masks parse numbers, regular expressions must match.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// For numeric masks EditMask is ignored: empty text, a lone minus, or any text that parses
        /// as a double in Culture passes, while the library's numeric mask also limits digits and
        /// format by EditMask. RegEx and Regular both go through .NET Regex anchored to the whole
        /// text, and every other mask type accepts anything, where the library enforces it.
        /// </summary>
        internal bool Accepts(string text)
        {
            switch (MaskType)
            {
                case MaskType.Numeric: return string.IsNullOrEmpty(text) || text == "-" || double.TryParse(text, NumberStyles.Float, Culture, out _);
                case MaskType.RegEx: case MaskType.Regular: return string.IsNullOrEmpty(EditMask) || System.Text.RegularExpressions.Regex.IsMatch(text, "^(" + EditMask + ")$");
                default: return true;
            }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    /// <summary>Base of the DevExpress controls: a Windows Forms control with a look and feel and a tool tip.</summary>
    public class BaseControl : Control, ISupportLookAndFeel
    {
        // As in the library, an editor may take a transparent background (the binding sets it).
        public BaseControl() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        private SuperToolTip superTip;
        private string toolTip;
        /// <summary>
        /// Tool tips go through one Windows Forms ToolTip shared by every control, and a super tip
        /// shows only as the plain text of its ToString, not as the library's formatted super tip
        /// window.
        /// </summary>
        private static readonly ToolTip Tips = new ToolTip();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public string ToolTip { get => toolTip; set { toolTip = value; Tips.SetToolTip(this, value); } }
        public SuperToolTip SuperTip { get => superTip; set { superTip = value; Tips.SetToolTip(this, value?.ToString()); } }
        public virtual AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Base of the value editors: holds EditValue, shows it, and raises the change events.</summary>
    public partial class BaseEdit : BaseControl
    {
        private object editValue;
        private bool inChange;
        private bool userEdit;
        protected bool updatingDisplay;

        public BaseEdit()
        {
            Properties = CreateProperties();
            Properties.SetOwner(this);
            Size = new Size(100, 20);
        }

        protected virtual RepositoryItem CreateProperties() => new RepositoryItem();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties { get; }
        public bool IsModified { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public object MenuManager { get; set; }
        public override AppearanceObject Appearance => Properties.Appearance;
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public virtual bool IsEditorActive => ContainsFocus;
        public string ErrorText { get; set; }
        public object OldEditValue { get; private set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event InvalidValueExceptionEventHandler InvalidValue;
        public event EventHandler Modified;

        [Bindable(true)]
        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value) || inChange) return;
                var args = new ChangingEventArgs(editValue, value);
                EditValueChanging?.Invoke(this, args);
                Properties.RaiseEditValueChanging(this, args);
                if (args.Cancel) { UpdateDisplay(); return; }
                inChange = true;
                try
                {
                    OldEditValue = editValue;
                    editValue = args.NewValue;
                    OnEditValueChanged();
                }
                finally { inChange = false; }
            }
        }

        /// <summary>Sets EditValue as the user's edit (a click, a spin, a pick from a popup), which marks the editor modified.</summary>
        protected void SetUserEditValue(object value) { userEdit = true; try { EditValue = value; } finally { userEdit = false; } }

        protected virtual void OnEditValueChanged()
        {
            UpdateDisplay();
            // As in the library, only the user's edits mark the editor modified; a value set from code clears the mark.
            if (!updatingDisplay) { IsModified = userEdit; if (userEdit) Modified?.Invoke(this, EventArgs.Empty); }
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
            base.OnTextChanged(EventArgs.Empty);
        }

        /// <summary>The value turned into text as the editor shows it (display format, then the handlers).</summary>
        public virtual string GetDisplayText(object value)
        {
            var args = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(this, args);
            string text = Properties.GetDisplayText(args.Value);
            var custom = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText?.Invoke(this, custom);
            return custom.DisplayText;
        }

        internal object Parse(object value)
        {
            var args = new ConvertEditValueEventArgs(value);
            ParseEditValue?.Invoke(this, args);
            Properties.RaiseParseEditValue(this, args);
            return args.Value;
        }

        internal bool RaiseInvalidValue(string error, object value)
        {
            var args = new InvalidValueExceptionEventArgs(error, value);
            InvalidValue?.Invoke(this, args);
            ErrorText = args.ErrorText;
            return args.ExceptionMode == ExceptionMode.Ignore;
        }

        // As in the library, text set from code goes in as if typed, so it marks the editor modified.
        public override string Text { get => GetDisplayText(EditValue); set => SetUserEditValue(value); }

        protected internal virtual void UpdateDisplay() => Invalidate();
        protected internal virtual void UpdateReadOnly() { }

        public virtual bool DoValidate()
        {
            var args = new CancelEventArgs();
            OnValidating(args);
            if (!args.Cancel) OnValidated(EventArgs.Empty);
            return !args.Cancel;
        }

        public virtual void SelectAll() { }

        /// <summary>The layout of the editor's parts (buttons, check glyph) in its own coordinates.</summary>
        public virtual ViewInfo.BaseEditViewInfo GetViewInfo() => new ViewInfo.BaseEditViewInfo(this);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (EnterMoveNextControl && e.KeyCode == Keys.Enter && !e.Handled) { Parent?.SelectNextControl(this, !e.Shift, true, true, true); e.Handled = true; }
        }
        public virtual void ShowPopup() { }
        public virtual void ClosePopup() { }
        public virtual void CancelPopup() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the appearance background and the display text are drawn, and only when the
            // editor has no child controls; the library paints skinned borders and buttons.
            if (Controls.Count == 0)
            {
                using (var cache = new GraphicsCache(e.Graphics)) { Appearance.FillRectangle(cache, ClientRectangle); Appearance.DrawString(cache, Text, ClientRectangle); }
            }
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class EditorButtonsInfo
    {
        public EditorButtonsInfo(Rectangle bounds) { Bounds = bounds; }
        public Rectangle Bounds { get; }
        public int Width => Bounds.Width;
    }

    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(BaseEdit edit) { Bounds = edit.ClientRectangle; }
        public Rectangle Bounds { get; }
    }

    /// <summary>Where the buttons of a button editor lie.</summary>
    public class ButtonEditViewInfo : BaseEditViewInfo
    {
        public ButtonEditViewInfo(BaseEdit edit, Rectangle rightButtons) : base(edit) { RightButtons = new EditorButtonsInfo(rightButtons); }
        public EditorButtonsInfo RightButtons { get; }
    }

    public class CheckInfo
    {
        public Rectangle GlyphRect { get; internal set; }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(BaseEdit edit, Rectangle glyph) : base(edit) { CheckInfo = new CheckInfo { GlyphRect = glyph }; }
        public CheckInfo CheckInfo { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings and events of an editor; grid columns create editors from it.</summary>
    public partial class RepositoryItem : Component
    {
        private bool readOnly;
        private BaseEdit owner;
        public RepositoryItem() { }
        internal void SetOwner(BaseEdit edit)
        {
            owner = edit;
            edit.Enter += (s, e) => RaiseEnter(s);
            edit.Leave += (s, e) => RaiseLeave(s);
            edit.MouseEnter += (s, e) => RaiseMouseEnter(s);
        }
        public BaseEdit OwnerEdit => owner;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public string NullText { get; set; } = "";
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool AutoHeight { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public ExceptionMode ExceptionMode { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; owner?.UpdateReadOnly(); } }
        public bool IsLockUpdate { get; private set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler Click;
        public event MouseEventHandler MouseDown;
        public event KeyEventHandler KeyDown;
        public event CancelEventHandler Validating;

        internal void RaiseEditValueChanged(BaseEdit edit) => EditValueChanged?.Invoke(edit, EventArgs.Empty);
        internal void RaiseEditValueChanging(BaseEdit edit, ChangingEventArgs e) => EditValueChanging?.Invoke(edit, e);
        internal void RaiseParseEditValue(BaseEdit edit, ConvertEditValueEventArgs e) => ParseEditValue?.Invoke(edit, e);
        internal void RaiseClick(BaseEdit edit) => Click?.Invoke(edit, EventArgs.Empty);
        internal void RaiseMouseDown(BaseEdit edit, MouseEventArgs e) => MouseDown?.Invoke(edit, e);
        internal void RaiseKeyDown(BaseEdit edit, KeyEventArgs e) => KeyDown?.Invoke(edit, e);
        internal void RaiseValidating(BaseEdit edit, CancelEventArgs e) => Validating?.Invoke(edit, e);

        /// <summary>Display text of a value: the display format, then the CustomDisplayText handlers.</summary>
        public virtual string GetDisplayText(object value) => GetDisplayText(DisplayFormat, value);

        public virtual string GetDisplayText(FormatInfo format, object value)
        {
            var convert = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(owner ?? (object)this, convert);
            string text = convert.Value == null || convert.Value == DBNull.Value ? NullText : format.GetDisplayText(convert.Value);
            var args = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText?.Invoke(owner ?? (object)this, args);
            return args.DisplayText;
        }

        /// <summary>Makes a new editor with these settings (and this item's handlers).</summary>
        public virtual BaseEdit CreateEditor()
        {
            var edit = CreateEditorInstance();
            edit.Properties.Assign(this);
            edit.Properties.EditValueChanged += (s, e) => EditValueChanged?.Invoke(s, e);
            edit.Properties.EditValueChanging += (s, e) => EditValueChanging?.Invoke(s, e);
            edit.Properties.ParseEditValue += (s, e) => ParseEditValue?.Invoke(s, e);
            edit.Properties.CustomDisplayText += (s, e) => CustomDisplayText?.Invoke(s, e);
            edit.Properties.FormatEditValue += (s, e) => FormatEditValue?.Invoke(s, e);
            edit.Properties.Validating += (s, e) => Validating?.Invoke(s, e);
            edit.Properties.Click += (s, e) => Click?.Invoke(s, e);
            edit.Properties.MouseDown += (s, e) => MouseDown?.Invoke(s, e);
            edit.Properties.KeyDown += (s, e) => KeyDown?.Invoke(s, e);
            return edit;
        }

        protected virtual BaseEdit CreateEditorInstance() => new TextEdit();

        /// <summary>Copies the settings (not the events) of another item.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            // Only these settings are copied; AppearanceFocused, ExceptionMode, Name, AutoHeight
            // and the rest keep their values, whereas the library's Assign copies all of an item's
            // settings.
            readOnly = item.readOnly; NullText = item.NullText; Tag = item.Tag; AllowNullInput = item.AllowNullInput;
            DisplayFormat.FormatType = item.DisplayFormat.FormatType; DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            EditFormat.FormatType = item.EditFormat.FormatType; EditFormat.FormatString = item.EditFormat.FormatString;
            Appearance.Assign(item.Appearance);
        }

        public virtual RepositoryItem Clone()
        {
            var copy = (RepositoryItem)Activator.CreateInstance(GetType());
            copy.Assign(this);
            return copy;
        }

        public void BeginInit() => IsLockUpdate = true;
        public void EndInit() { IsLockUpdate = false; owner?.UpdateDisplay(); }
        /// <summary>
        /// Calls don't nest here: one EndUpdate or EndInit unlocks however many Begin calls came
        /// before it, where the library counts them.
        /// </summary>
        public void BeginUpdate() => IsLockUpdate = true;
        public void EndUpdate() { IsLockUpdate = false; owner?.UpdateDisplay(); }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }
}
