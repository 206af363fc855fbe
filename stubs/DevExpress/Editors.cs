// Stand-in for the DevExpress UI library: the value editors (text, buttons, combo box, popups, spin,
// date, memo, colour, hyperlink, check, radio group, track bar, progress bar), on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
        public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
        public int MaxLength { get; set; }
        public bool HideSelection { get; set; } = true;
        public bool ValidateOnEnterKey { get; set; }
        public char PasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        /// <summary>
        /// EditValueChangedFiringMode is never read, so EditValue here changes on every keystroke.
        /// In the library, the Buffered mode delays EditValueChanged until typing pauses.
        /// </summary>
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        protected override BaseEdit CreateEditorInstance() => new TextEdit();

        public override string GetDisplayText(object value)
        {
            // Only a numeric mask serves as the display format here. With UseMaskAsDisplayFormat,
            // the library also formats by its other mask types, such as date-time masks.
            if (Mask.UseMaskAsDisplayFormat && Mask.MaskType == MaskType.Numeric && value is IFormattable f && !string.IsNullOrEmpty(Mask.EditMask))
                return f.ToString(Mask.EditMask, Mask.Culture);
            return base.GetDisplayText(value);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemTextEdit t)
            {
                // Assign copies only these text properties, so HideSelection and
                // EditValueChangedFiringMode keep their own values here. The library's Assign
                // copies every setting of the item.
                Mask.MaskType = t.Mask.MaskType; Mask.EditMask = t.Mask.EditMask; Mask.UseMaskAsDisplayFormat = t.Mask.UseMaskAsDisplayFormat;
                MaxLength = t.MaxLength; PasswordChar = t.PasswordChar; CharacterCasing = t.CharacterCasing; ValidateOnEnterKey = t.ValidateOnEnterKey;
            }
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public bool AcceptsReturn { get; set; } = true;
        public bool AcceptsTab { get; set; }
        public bool WordWrap { get; set; } = true;
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        protected override BaseEdit CreateEditorInstance() => new MemoEdit();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.CollectionChanged += (s, e) => (OwnerEdit as ButtonEdit)?.BuildButtons(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        protected override BaseEdit CreateEditorInstance() => new ButtonEdit();
        internal void RaiseButton(BaseEdit edit, ButtonPressedEventArgs e) { ButtonPressed?.Invoke(edit, e); ButtonClick?.Invoke(edit, e); }

        public override BaseEdit CreateEditor()
        {
            var edit = base.CreateEditor();
            ((RepositoryItemButtonEdit)edit.Properties).ButtonClick += (s, e) => ButtonClick?.Invoke(s, e);
            ((RepositoryItemButtonEdit)edit.Properties).ButtonPressed += (s, e) => ButtonPressed?.Invoke(s, e);
            return edit;
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemButtonEdit b && b != this)
            {
                TextEditStyle = b.TextEditStyle;
                Buttons.Clear();
                foreach (var button in b.Buttons) Buttons.Add(button);
            }
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public Size PopupFormSize { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event ClosedEventHandler Closed;
        public event CloseUpEventHandler CloseUp;
        internal void RaisePopup(BaseEdit e) => Popup?.Invoke(e, EventArgs.Empty);
        internal void RaiseQueryPopUp(BaseEdit e, CancelEventArgs a) => QueryPopUp?.Invoke(e, a);
        internal void RaiseClosed(BaseEdit e, ClosedEventArgs a) => Closed?.Invoke(e, a);
        internal void RaiseCloseUp(BaseEdit e, CloseUpEventArgs a) => CloseUp?.Invoke(e, a);
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items.CollectionChanged += (s, e) => OwnerEdit?.UpdateDisplay(); }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        internal void RaiseDrawItem(BaseEdit e, ListBoxDrawItemEventArgs a) => DrawItem?.Invoke(e, a);
        internal void RaiseSelectedIndexChanged(BaseEdit e) { SelectedIndexChanged?.Invoke(e, EventArgs.Empty); SelectedValueChanged?.Invoke(e, EventArgs.Empty); }
        protected override BaseEdit CreateEditorInstance() => new ComboBoxEdit();

        public override BaseEdit CreateEditor()
        {
            var edit = base.CreateEditor();
            ((RepositoryItemComboBox)edit.Properties).SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(s, e);
            ((RepositoryItemComboBox)edit.Properties).DrawItem += (s, e) => DrawItem?.Invoke(s, e);
            return edit;
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemComboBox c && c != this) { Items.Clear(); Items.AddRange(c.Items); }
        }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        private PopupContainerControl popupControl;
        public PopupContainerControl PopupControl { get => popupControl; set { popupControl = value; if (value != null) value.PopupContainerProperties = this; } }
        public bool ShowPopupCloseButton { get; set; } = true;
        public bool PopupSizeable { get; set; } = true;
        public event QueryResultValueEventHandler QueryResultValue;
        public event QueryDisplayTextEventHandler QueryDisplayText;
        internal void RaiseQueryResultValue(BaseEdit e, QueryResultValueEventArgs a) => QueryResultValue?.Invoke(e, a);
        internal void RaiseQueryDisplayText(BaseEdit e, QueryDisplayTextEventArgs a) => QueryDisplayText?.Invoke(e, a);
        protected override BaseEdit CreateEditorInstance() => new PopupContainerEdit();
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemPopupContainerEdit p) PopupControl = p.PopupControl; }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DateTime MinValue { get; set; } = DateTimePicker.MinimumDateTime;
        public DateTime MaxValue { get; set; } = DateTimePicker.MaximumDateTime;
        public RepositoryItemButtonEdit VistaTimeProperties { get; } = new RepositoryItemButtonEdit();
        /// <summary>
        /// With no display format set, a date that has a time of day shows here as date and short
        /// time. The library's date editor formats by the short-date pattern by default, so the
        /// time is not shown.
        /// </summary>
        public override string GetDisplayText(object value) => value is DateTime d && DisplayFormat.FormatType == FormatType.None ? (d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString("g")) : base.GetDisplayText(value);
        protected override BaseEdit CreateEditorInstance() => new DateEdit();
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public HorzAlignment ColorAlignment { get; set; }
        public Color[] CustomColors { get; } = new Color[16];
        public override string GetDisplayText(object value) => value is Color c ? (c.IsNamedColor ? c.Name : c.R + ", " + c.G + ", " + c.B) : base.GetDisplayText(value);
        protected override BaseEdit CreateEditorInstance() => new ColorEdit();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { Buttons.Add(new EditorButton(ButtonPredefines.SpinUp)); Buttons.Add(new EditorButton(ButtonPredefines.SpinDown)); }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        protected override BaseEdit CreateEditorInstance() => new SpinEdit();
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemSpinEdit s) { MinValue = s.MinValue; MaxValue = s.MaxValue; Increment = s.Increment; IsFloatValue = s.IsFloatValue; }
        }

        internal decimal Clamp(decimal v) => MinValue == 0 && MaxValue == 0 ? v : Math.Max(MinValue, Math.Min(MaxValue, v));
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public event OpenLinkEventHandler OpenLink;
        internal void RaiseOpenLink(BaseEdit e, OpenLinkEventArgs a) => OpenLink?.Invoke(e, a);
        protected override BaseEdit CreateEditorInstance() => new HyperLinkEdit();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "";
        public string Caption { get => caption; set { caption = value ?? ""; OwnerEdit?.UpdateDisplay(); } }
        public CheckStyles CheckStyle { get; set; }
        public bool AllowGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; } = StyleIndeterminate.Grayed;
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        internal void RaiseCheckedChanged(BaseEdit e) { CheckedChanged?.Invoke(e, EventArgs.Empty); CheckStateChanged?.Invoke(e, EventArgs.Empty); }
        protected override BaseEdit CreateEditorInstance() => new CheckEdit();

        public override string GetDisplayText(object value) => Equals(value, ValueChecked) ? "Checked" : "Unchecked";

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemCheckEdit c) { caption = c.caption; AllowGrayed = c.AllowGrayed; ValueChecked = c.ValueChecked; ValueUnchecked = c.ValueUnchecked; CheckStyle = c.CheckStyle; }
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items.CollectionChanged += (s, e) => (OwnerEdit as RadioGroup)?.BuildItems(); }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(BaseEdit e) => SelectedIndexChanged?.Invoke(e, EventArgs.Empty);
        protected override BaseEdit CreateEditorInstance() => new RadioGroup();
        public override string GetDisplayText(object value) { int i = Items.GetItemIndexByValue(value); return i < 0 ? base.GetDisplayText(value) : Items[i].Description; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 10;
        public int TickFrequency { get; set; } = 1;
        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
        public Orientation Orientation { get; set; }
        public TickStyle TickStyle { get; set; } = TickStyle.BottomRight;
        protected override BaseEdit CreateEditorInstance() => new TrackBarControl();
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureBoxSizeMode SizeMode { get; set; } = PictureBoxSizeMode.Zoom;
        protected override BaseEdit CreateEditorInstance() => new PictureEdit();
        public override string GetDisplayText(object value) => "";
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool PercentView { get; set; } = true;
        protected override BaseEdit CreateEditorInstance() => new ProgressBarControl();
        public override string GetDisplayText(object value)
        {
            double v = Convert.ToDouble(value ?? 0);
            return PercentView && Maximum > Minimum ? ((int)Math.Round(100 * (v - Minimum) / (Maximum - Minimum))) + "%" : v.ToString(CultureInfo.CurrentCulture);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A single line text editor on a Windows Forms text box; typing changes EditValue.</summary>
    public partial class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBoxMaskBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, Dock = DockStyle.Fill };

        public TextEdit()
        {
            Controls.Add(Box);
            Box.TextChanged += (s, e) => { if (!updatingDisplay) OnBoxTextChanged(); };
            Box.Leave += (s, e) => UpdateDisplay();
            Box.Enter += (s, e) => UpdateDisplay();
            Box.Click += (s, e) => { Properties.RaiseClick(this); OnClick(e); };
            Box.KeyDown += (s, e) => { Properties.RaiseKeyDown(this, e); OnKeyDown(e); if (e.KeyCode == Keys.Enter && Properties.ValidateOnEnterKey) DoValidate(); };
            Box.KeyPress += (s, e) => OnKeyPress(e);
            Box.KeyUp += (s, e) => OnKeyUp(e);
            Box.MouseDown += (s, e) => { Properties.RaiseMouseDown(this, e); OnMouseDown(e); };
            Box.MouseUp += (s, e) => OnMouseUp(e);
            Box.MouseMove += (s, e) => OnMouseMove(e);
            Box.DoubleClick += (s, e) => OnDoubleClick(e);
            Box.Validating += (s, e) => { Properties.RaiseValidating(this, e); OnValidating(e); };
            Box.Validated += (s, e) => OnValidated(e);
            Box.GotFocus += (s, e) => OnGotFocus(e);
            Box.LostFocus += (s, e) => OnLostFocus(e);
            UpdateReadOnly();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        public TextBoxMaskBox MaskBox => (TextBoxMaskBox) Box;
        public int SelectionStart { get => Box.SelectionStart; set => Box.SelectionStart = value; }
        public int SelectionLength { get => Box.SelectionLength; set => Box.SelectionLength = value; }
        public string SelectedText { get => Box.SelectedText; set => Box.SelectedText = value; }
        public override bool Focused => Box.Focused;
        public override void SelectAll() => Box.SelectAll();
        public void DeselectAll() => Box.DeselectAll();
        public override bool IsEditorActive => Box.Focused;

        /// <summary>The text the user typed, turned into the type of the current value where it can be.</summary>
        protected virtual void OnBoxTextChanged()
        {
            string text = Box.Text;
            if (!Properties.Mask.Accepts(text)) { RaiseInvalidValue("Invalid value", text); return; }
            object value = text;
            var current = EditValue;
            if (text.Length == 0 && current != null && !(current is string)) value = null;
            else if (current != null && !(current is string) && current is IConvertible || Properties.Mask.MaskType == MaskType.Numeric)
            {
                try { value = Convert.ChangeType(text, current is IConvertible && !(current is string) ? current.GetType() : typeof(double), CultureInfo.CurrentCulture); }
                catch (Exception) { return; }
            }
            updatingDisplay = true;
            try { EditValue = Parse(value); } finally { updatingDisplay = false; }
            IsModified = true;
        }

        protected internal override void UpdateDisplay()
        {
            if (updatingDisplay) return;
            updatingDisplay = true;
            try
            {
                string text = Box.Focused && Properties.EditFormat.FormatType != FormatType.None ? Properties.GetDisplayText(Properties.EditFormat, EditValue) : GetDisplayText(EditValue);
                if (Box.Text != text) Box.Text = text;
                ApplyAppearance();
            }
            finally { updatingDisplay = false; }
        }

        protected void ApplyAppearance()
        {
            var a = Properties.Appearance;
            Box.TextAlign = a.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : a.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            if (a.Options.UseBackColor) Box.BackColor = a.BackColor;
            if (a.Options.UseForeColor) Box.ForeColor = a.ForeColor;
            if (a.Options.UseFont) Box.Font = a.Font;
            // A MaxLength of 0 means no limit in the library. Here it falls back to 32767, the
            // Windows Forms text box default, which caps what the user can type.
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            Box.PasswordChar = Properties.PasswordChar;
            Box.CharacterCasing = Properties.CharacterCasing;
        }

        protected internal override void UpdateReadOnly() => Box.ReadOnly = Properties.ReadOnly;
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Box.Enabled = Enabled; }
        // As in the library, the focus given to the editor goes on to its text box.
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (!Box.Focused) Box.Focus(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); UpdateDisplay(); }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Box.Multiline = true; Box.ScrollBars = ScrollBars.Vertical; Box.AcceptsReturn = true; Size = new Size(100, 96); }
        protected override RepositoryItem CreateProperties() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        protected internal override void UpdateDisplay()
        {
            base.UpdateDisplay();
            Box.WordWrap = Properties.WordWrap; Box.ScrollBars = Properties.ScrollBars; Box.AcceptsReturn = Properties.AcceptsReturn; Box.AcceptsTab = Properties.AcceptsTab;
        }
    }

    /// <summary>A text editor with buttons at its right; clicking a button raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            Box.BringToFront();
            BuildButtons();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        internal void BuildButtons()
        {
            buttonPanel.Controls.Clear();
            foreach (var b in Properties.Buttons)
            {
                if (!b.Visible) continue;
                // The library shows a spin edit's own (designer) button as the up and down buttons this stand-in already has.
                if (this is SpinEdit && b.Kind != ButtonPredefines.SpinUp && b.Kind != ButtonPredefines.SpinDown && string.IsNullOrEmpty(b.Caption) && b.Image == null) continue;
                int arrow = b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown || b.Kind == ButtonPredefines.Down || b.Kind == ButtonPredefines.SpinDown ? 1 : b.Kind == ButtonPredefines.Up || b.Kind == ButtonPredefines.SpinUp ? -1 : 0;
                var button = new Button { Text = arrow == 0 || b.Caption.Length > 0 ? b.Glyph : "", Image = b.Image, Enabled = b.Enabled, Width = b.Width > 0 ? b.Width : 18, Height = 20, Margin = Padding.Empty, Padding = Padding.Empty, TabStop = false, Tag = b };
                if (arrow != 0 && b.Caption.Length == 0 && b.Image == null)
                    button.Paint += (s, e) =>
                    {
                        int cx = button.Width / 2, cy = button.Height / 2;
                        var tip = new[] { new Point(cx - 4, cy - 2 * arrow), new Point(cx + 4, cy - 2 * arrow), new Point(cx, cy + 2 * arrow) };
                        e.Graphics.FillPolygon(button.Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, tip);
                    };
                button.Click += (s, e) => PerformClick(b);
                buttonPanel.Controls.Add(button);
            }
        }

        public void PerformClick(EditorButton button)
        {
            if (button == null || !Enabled) return;
            var args = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, args);
            ButtonClick?.Invoke(this, args);
            Properties.RaiseButton(this, args);
            OnButtonClick(button);
        }

        protected virtual void OnButtonClick(EditorButton button) { }

        public override ViewInfo.BaseEditViewInfo GetViewInfo() => new ViewInfo.ButtonEditViewInfo(this, buttonPanel.Bounds);

        protected internal override void UpdateReadOnly()
        {
            // A TextEditStyle other than Standard only makes the text box read-only here. The
            // library's HideTextEditor style hides the text area and shows the buttons alone.
            Box.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
        }

        protected internal override void UpdateDisplay()
        {
            base.UpdateDisplay();
            UpdateReadOnly();
        }
    }

    /// <summary>A button editor whose drop-down button opens a popup under it.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown dropDown;
        private Control popupContent;
        private bool accepted;
        private object acceptedValue;

        public PopupBaseEdit()
        {
            // The text area opens the popup on a mouse press only under the SingleClick setting.
            // The library's DoubleClick setting opens it on a double click, which does nothing in
            // this stub.
            Box.MouseDown += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard && Properties.ShowDropDown == ShowDropDown.SingleClick && !Properties.ReadOnly) ShowPopup(); };
            Box.KeyDown += (s, e) => { if (e.Alt && e.KeyCode == Keys.Down || e.KeyCode == Keys.F4) ShowPopup(); };
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        public bool IsPopupOpen => dropDown != null && dropDown.Visible;
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event ClosedEventHandler Closed;
        public event CloseUpEventHandler CloseUp;

        protected override void OnButtonClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); }
        }

        /// <summary>The control shown in the popup; null when the popup is a dialog of its own.</summary>
        protected virtual Control CreatePopupContent() => null;
        protected virtual object PopupValue => EditValue;

        public override void ShowPopup()
        {
            if (Properties.ReadOnly || IsPopupOpen) return;
            var query = new CancelEventArgs();
            QueryPopUp?.Invoke(this, query);
            Properties.RaiseQueryPopUp(this, query);
            if (query.Cancel) return;
            popupContent = CreatePopupContent();
            if (popupContent == null) return;
            accepted = false;
            if (!Properties.PopupFormSize.IsEmpty) popupContent.Size = Properties.PopupFormSize;
            else if (popupContent.Width < Width) popupContent.Width = Width;
            dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = Properties.CloseOnOuterMouseClick };
            var host = new ToolStripControlHost(popupContent) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = popupContent.Size };
            dropDown.Items.Add(host);
            dropDown.Closed += (s, e) => OnDropDownClosed();
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
            dropDown.Show(this, new Point(0, Height));
        }

        /// <summary>Closes the popup taking its value.</summary>
        protected void AcceptPopupValue(object value) { accepted = true; acceptedValue = value; dropDown?.Close(); }

        public override void ClosePopup() { if (IsPopupOpen) AcceptPopupValue(PopupValue); }
        public override void CancelPopup() { accepted = false; dropDown?.Close(); }

        private void OnDropDownClosed()
        {
            var content = popupContent;
            popupContent = null;
            dropDown = null;
            var closeUp = new CloseUpEventArgs(accepted ? acceptedValue : EditValue, accepted);
            CloseUp?.Invoke(this, closeUp);
            Properties.RaiseCloseUp(this, closeUp);
            if (closeUp.AcceptValue) SetUserEditValue(closeUp.Value);
            var closed = new ClosedEventArgs(accepted ? PopupCloseMode.Normal : PopupCloseMode.Cancel);
            Closed?.Invoke(this, closed);
            Properties.RaiseClosed(this, closed);
            OnPopupClosed(content);
        }

        protected virtual void OnPopupClosed(Control content) { }
    }

    /// <summary>A popup editor whose list holds Properties.Items.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        public object SelectedItem { get => SelectedIndex >= 0 ? EditValue : null; set => EditValue = value; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            // SelectedIndexChanged is raised on each EditValue change, even when the index stays
            // the same, for example while typed text matches no item and the index stays -1. The
            // library raises it only when the selected index changes.
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }

        protected override Control CreatePopupContent()
        {
            var list = new ListBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, IntegralHeight = false, Font = Font, DrawMode = DrawMode.OwnerDrawFixed };
            list.DrawItem += (s, e) =>
            {
                if (e.Index < 0) return;
                var args = new ListBoxDrawItemEventArgs(e.Graphics, new AppearanceObject(), e.Bounds, list.Items[e.Index], e.Index, e.State);
                Properties.RaiseDrawItem(this, args);
                if (args.Handled) return;
                e.DrawBackground();
                bool selected = (e.State & DrawItemState.Selected) != 0;
                TextRenderer.DrawText(e.Graphics, list.GetItemText(list.Items[e.Index]), e.Font, e.Bounds, selected || !args.Appearance.Options.UseForeColor ? e.ForeColor : args.Appearance.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            };
            foreach (var item in Properties.Items) list.Items.Add(item);
            list.Height = Math.Min(Math.Max(Properties.Items.Count, 1), Properties.DropDownRows) * list.ItemHeight + 4;
            list.SelectedIndex = SelectedIndex;
            list.MouseClick += (s, e) => { if (list.SelectedIndex >= 0) AcceptPopupValue(list.SelectedItem); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && list.SelectedIndex >= 0) AcceptPopupValue(list.SelectedItem); };
            return list;
        }
    }


    /// <summary>A popup editor that shows the PopupContainerControl set in its properties.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemPopupContainerEdit();
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;
        public event QueryResultValueEventHandler QueryResultValue;
        public event QueryDisplayTextEventHandler QueryDisplayText;

        protected override Control CreatePopupContent()
        {
            var control = Properties.PopupControl;
            if (control == null) return null;
            control.OwnerEdit = this;
            control.Visible = true;
            return control;
        }

        protected override object PopupValue
        {
            get
            {
                var args = new QueryResultValueEventArgs { Value = EditValue };
                QueryResultValue?.Invoke(this, args);
                Properties.RaiseQueryResultValue(this, args);
                return args.Value;
            }
        }

        public override string GetDisplayText(object value)
        {
            var args = new QueryDisplayTextEventArgs(value, base.GetDisplayText(value));
            QueryDisplayText?.Invoke(this, args);
            Properties.RaiseQueryDisplayText(this, args);
            return args.DisplayText;
        }

        protected override void OnPopupClosed(Control content) { if (content != null) content.Visible = false; }
    }

    /// <summary>The panel a PopupContainerEdit shows as its popup.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
        public RepositoryItemPopupContainerEdit PopupContainerProperties { get; internal set; }
    }

    public class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
        public event EventHandler DateTimeChanged;
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); DateTimeChanged?.Invoke(this, EventArgs.Empty); }

        protected override void OnBoxTextChanged()
        {
            // Text that does not parse as a date, including empty text, leaves EditValue unchanged
            // here. In the library, clearing the text sets the value to null.
            if (DateTime.TryParse(Box.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) { updatingDisplay = true; try { EditValue = d; } finally { updatingDisplay = false; } }
        }

        protected override Control CreatePopupContent()
        {
            var calendar = new MonthCalendar { MaxSelectionCount = 1, MinDate = Properties.MinValue, MaxDate = Properties.MaxValue };
            if (EditValue is DateTime d) calendar.SetDate(d);
            calendar.DateSelected += (s, e) => AcceptPopupValue(e.Start.Date + (EditValue is DateTime t ? t.TimeOfDay : TimeSpan.Zero));
            return calendar;
        }
    }

    /// <summary>A colour editor: shows the colour, the drop-down button opens the colour dialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemColorEdit();
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }
        public event EventHandler ColorChanged;
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); ColorChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnBoxTextChanged() { }

        public override void ShowPopup()
        {
            if (Properties.ReadOnly) return;
            // The Windows colour dialog opens as a modal window here, instead of the library's
            // drop-down palette. None of the popup events (QueryPopUp, Popup, CloseUp, Closed) are
            // raised for it.
            using (var dialog = new ColorDialog { Color = Color, FullOpen = true })
            {
                dialog.CustomColors = Array.ConvertAll(Properties.CustomColors, c => c.IsEmpty ? 0xFFFFFF : c.R | c.G << 8 | c.B << 16);
                if (dialog.ShowDialog(this) == DialogResult.OK) SetUserEditValue(dialog.Color);
            }
        }

        protected internal override void UpdateDisplay()
        {
            base.UpdateDisplay();
            if (!Color.IsEmpty) { Box.BackColor = Color; Box.ForeColor = Color.GetBrightness() < 0.5 ? Color.White : Color.Black; }
        }
    }

    /// <summary>A numeric editor with up and down buttons; the value is a decimal.</summary>
    public class SpinEdit : ButtonEdit
    {
        public SpinEdit() { Box.MouseWheel += (s, e) => { if (Properties.AllowMouseWheel && !Properties.ReadOnly) Spin(e.Delta > 0 ? 1 : -1); }; EditValue = 0m; IsModified = false; }
        protected override RepositoryItem CreateProperties() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        public decimal Value { get => Convert.ToDecimal(EditValue ?? 0m, CultureInfo.CurrentCulture); set => EditValue = Properties.Clamp(value); }

        public override object EditValue
        {
            get => base.EditValue;
            set
            {
                if (value != null && value != DBNull.Value && !(value is decimal))
                {
                    try { value = Convert.ToDecimal(value, CultureInfo.CurrentCulture); } catch (FormatException) { return; }
                }
                base.EditValue = value is decimal d ? Properties.Clamp(Properties.IsFloatValue ? d : Math.Round(d)) : value;
            }
        }

        private void Spin(int direction) => SetUserEditValue(Value + direction * Properties.Increment);

        protected override void OnButtonClick(EditorButton button)
        {
            if (Properties.ReadOnly) return;
            if (button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.Up) Spin(1);
            else if (button.Kind == ButtonPredefines.SpinDown || button.Kind == ButtonPredefines.Down) Spin(-1);
        }

        protected override void OnBoxTextChanged()
        {
            if (decimal.TryParse(Box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d)) { updatingDisplay = true; try { EditValue = d; } finally { updatingDisplay = false; } IsModified = true; }
        }
    }

    /// <summary>A text editor whose text is a link; clicking raises OpenLink and opens it unless handled.</summary>
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            Box.ForeColor = Color.Blue;
            Box.Font = new Font(Box.Font, FontStyle.Underline);
            Box.Cursor = Cursors.Hand;
            Box.ReadOnly = true;
            Box.Click += (s, e) => ShowBrowser();
        }
        protected override RepositoryItem CreateProperties() => new RepositoryItemHyperLinkEdit();
        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;
        public event OpenLinkEventHandler OpenLink;

        public void ShowBrowser()
        {
            var args = new OpenLinkEventArgs(EditValue);
            OpenLink?.Invoke(this, args);
            Properties.RaiseOpenLink(this, args);
            if (!args.Handled && args.EditValue != null) System.Diagnostics.Process.Start(args.EditValue.ToString());
        }
    }

    /// <summary>A check box editor; EditValue is ValueChecked or ValueUnchecked.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit()
        {
            Controls.Add(box);
            box.CheckStateChanged += (s, e) =>
            {
                if (updatingDisplay) return;
                SetUserEditValue(box.CheckState == CheckState.Indeterminate ? Properties.ValueGrayed : box.Checked ? Properties.ValueChecked : Properties.ValueUnchecked);
            };
            box.Click += (s, e) => OnClick(e);
            EditValue = Properties.ValueUnchecked;
            IsModified = false;
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public bool Checked { get => Equals(EditValue, Properties.ValueChecked); set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; }
        public CheckState CheckState
        {
            get => Checked ? CheckState.Checked : Equals(EditValue, Properties.ValueUnchecked) ? CheckState.Unchecked : CheckState.Indeterminate;
            set => EditValue = value == CheckState.Checked ? Properties.ValueChecked : value == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed;
        }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }

        protected internal override void UpdateDisplay()
        {
            updatingDisplay = true;
            try
            {
                box.ThreeState = Properties.AllowGrayed;
                box.CheckState = CheckState;
                box.Text = Properties.Caption;
                if (Properties.Appearance.Options.UseForeColor) box.ForeColor = Properties.Appearance.ForeColor;
                if (Properties.Appearance.Options.UseBackColor) box.BackColor = Properties.Appearance.BackColor;
            }
            finally { updatingDisplay = false; }
        }

        protected internal override void UpdateReadOnly() => box.AutoCheck = !Properties.ReadOnly;

        public override ViewInfo.BaseEditViewInfo GetViewInfo() => new ViewInfo.CheckEditViewInfo(this, new Rectangle(0, (Height - 13) / 2, 13, 13));
    }

    /// <summary>A group of radio buttons; EditValue is the value of the chosen item.</summary>
    public class RadioGroup : BaseEdit
    {
        private readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill };

        public RadioGroup() { Controls.Add(panel); }
        protected override RepositoryItem CreateProperties() => new RepositoryItemRadioGroup();
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex { get => Properties.Items.GetItemIndexByValue(EditValue); set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }

        internal void BuildItems()
        {
            panel.Controls.Clear();
            int columns = Properties.Columns > 0 ? Properties.Columns : Math.Max(1, Properties.Items.Count);
            panel.ColumnCount = columns;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var radio = new RadioButton { Text = Properties.Items[i].Description, Enabled = Properties.Items[i].Enabled, AutoSize = true };
                radio.CheckedChanged += (s, e) => { if (radio.Checked && !updatingDisplay && !Properties.ReadOnly) SetUserEditValue(Properties.Items[index].Value); };
                panel.Controls.Add(radio);
            }
            UpdateDisplay();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }

        protected internal override void UpdateDisplay()
        {
            updatingDisplay = true;
            try { int selected = SelectedIndex; for (int i = 0; i < panel.Controls.Count; i++) ((RadioButton)panel.Controls[i]).Checked = i == selected; }
            finally { updatingDisplay = false; }
        }
    }

    public class TrackBarControl : BaseEdit
    {
        private readonly TrackBar bar = new TrackBar { Dock = DockStyle.Fill };

        public TrackBarControl()
        {
            Controls.Add(bar);
            bar.ValueChanged += (s, e) => { if (!updatingDisplay) SetUserEditValue(bar.Value); };
            EditValue = 0;
            IsModified = false;
            Size = new Size(104, 45);
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemTrackBar();
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
        public int Value { get => Convert.ToInt32(EditValue ?? 0); set => EditValue = value; }
        public event EventHandler ValueChanged;
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); ValueChanged?.Invoke(this, EventArgs.Empty); }

        protected internal override void UpdateDisplay()
        {
            updatingDisplay = true;
            try
            {
                bar.Minimum = Properties.Minimum; bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
                bar.TickFrequency = Properties.TickFrequency; bar.SmallChange = Properties.SmallChange; bar.LargeChange = Properties.LargeChange;
                bar.Orientation = Properties.Orientation; bar.TickStyle = Properties.TickStyle;
                bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Value));
            }
            finally { updatingDisplay = false; }
        }

        protected internal override void UpdateReadOnly() => bar.Enabled = !Properties.ReadOnly;
    }

    /// <summary>Shows the image in EditValue.</summary>
    public class PictureEdit : BaseEdit
    {
        private readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill };
        public PictureEdit() { Controls.Add(box); }
        protected override RepositoryItem CreateProperties() => new RepositoryItemPictureEdit();
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => EditValue as Image; set => EditValue = value; }
        protected internal override void UpdateDisplay() { box.SizeMode = Properties.SizeMode; box.Image = Image; }
    }

    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Fill };
        public ProgressBarControl() { Controls.Add(bar); EditValue = 0; IsModified = false; Size = new Size(100, 18); }
        protected override RepositoryItem CreateProperties() => new RepositoryItemProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        public int Position { get => Convert.ToInt32(EditValue ?? 0); set => EditValue = value; }
        public void Increment(int value) => Position += value;

        protected internal override void UpdateDisplay()
        {
            bar.Minimum = Properties.Minimum; bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum); bar.Step = Properties.Step;
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Position));
        }
    }
}
