/*
 * Lets a user edit a numeric property in their own units, while the value this item writes back on
 * leave and parse is converted to base units. SetPropertyValues reads the property's attributes to
 * set the range, caption, order, unit, category, tooltip description and number format. The key
 * handler filters keystrokes to one sign, one decimal point and, in scientific mode, one exponent
 * letter, and Validating clamps the typed value to the range. The parse and leave handlers convert
 * between user and base units through UnitsManager, and they coordinate through the shared flags
 * isNotValid, isValidated, manualValidation and onParsing. CustomDisplayText formats the shown
 * text and turns it red when the value is out of range.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms.DExpress {
    public class GeoRepositoryTextEdit : RepositoryItemTextEdit {

        #region Fields

        /// <summary>
        /// Shows the range hint from the mouse-enter handler, placed below and to the right.
        /// </summary>
        private readonly ToolTipController GeoTextEditToolTipController = default!;

        private readonly string customHint = default!;

        private string caption = default!;

        private int displayOrder;

        /// <summary>
        /// Set when Validating has replaced the value with a bound; while it is set, the parse and
        /// leave handlers skip their base-unit conversion.
        /// </summary>
        private bool isNotValid;

        private bool isValidated;

        /// <summary>
        /// Type whose property this item edits; it stays null until SetPropertyValues runs, and
        /// until then the display handler skips its colour check.
        /// </summary>
        private Type itemType = default!;

        /// <summary>
        /// While true, the parse handler does not convert to base units; the key and leave handlers
        /// set and reset it around their own text writes.
        /// </summary>
        private bool manualValidation;

        /// <summary>
        /// Decimal places read from the FormatAttribute; the default of 3 matches the F3 formats
        /// set in the constructor. Only zero versus non-zero changes behaviour: zero refuses the
        /// decimal point and uses F0.
        /// </summary>
        private int noOfDecimalPlaces = 3;

        /// <summary>
        /// Set when a format piece starts with "Scientific"; switches both formats to e3 and lets
        /// the key handler accept one exponent letter.
        /// </summary>
        private bool scientific;

        private string[] splitString = [];

        private UnitType unitType;

        private string category = "";

        private string description = "";

        private string formatString = "";

        /// <summary>
        /// Starts true, so the modified branch of the parse handler converts nothing until an
        /// unmodified parse has cleared it.
        /// </summary>
        private bool onParsing = true;

        private string splitFormatString = "";

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Wires every handler of this item and sets F3 as the default edit and display format; the
        /// mask is turned off, so the key handler does all input filtering.
        /// </summary>
        public GeoRepositoryTextEdit() {
            GeoTextEditToolTipController = new ToolTipController();

            this.Validating += OnValidateSimpleTextEdit;
            this.CustomDisplayText += OnCustomDisplayTextSimpleTextEdit;
            this.KeyDown += OnKeyDownGeoRepositoryTextEdit;
            this.ParseEditValue += OnParseEditValueRepositoryTextEditLib;
            this.Leave += OnLeaveRepositoryTextEditLib;
            this.MouseEnter += OnGeoRepositoryTextEditMouseEnter;
            this.Enter += OnGeoRepositoryTextEditEnter;

            this.Mask.MaskType = MaskType.None;
            this.EditFormat.FormatType = FormatType.Numeric;
            this.EditFormat.FormatString = "F3";
            this.DisplayFormat.FormatType = FormatType.Numeric;
            this.DisplayFormat.FormatString = "F3";

            GeoTextEditToolTipController.ToolTipLocation = ToolTipLocation.RightBottom;
        }

        #endregion

        #region Methods

        /// <summary>
        /// These getters return values filled in by SetPropertyValues; before that call the caption
        /// is null and the rest hold their defaults.
        /// </summary>
        public string GetColumnCaption() {
            return caption;
        }

        public int GetDisplayOrder() {
            return displayOrder;
        }

        public string GetPropertyCategory() {
            return category;
        }

        public UnitType GetPropertyUnitType() {
            return unitType;
        }

        /// <summary>
        /// Reads the non-inherited attributes of the named public property and passes them to the
        /// other overload. GetProperty returns null for an unknown name, so the attribute read then
        /// throws NullReferenceException. The name is kept in GetPropertyName so the display
        /// handler can find the bounds again.
        /// </summary>
        public void SetPropertyValues(Type aTargetType, string aPropertyName) {
            this.itemType = aTargetType;
            this.GetPropertyName = aPropertyName;
            //Reading the attributes
            object[] BaseArray = aTargetType.GetProperty(aPropertyName).GetCustomAttributes(false);
            Attribute[] AttributeArray;
            ArrayList BaseAttributeArray = new ArrayList();
            foreach (object obj in BaseArray) {
                BaseAttributeArray.Add(obj);
            }
            AttributeArray = (Attribute[])BaseAttributeArray.ToArray(typeof(Attribute));

            SetPropertyValues(aTargetType, AttributeArray);
        }

        /// <summary>
        /// Applies each recognised attribute in turn; a null array changes nothing, and if an
        /// attribute type appears twice the last one wins. Minimum and maximum are stored in
        /// MinimumRange and MaximumRange, which the rest of the class treats as base-unit values.
        /// </summary>
        public void SetPropertyValues(Type aTargetType, Attribute[] AttributeArray) {
            if (AttributeArray != null) {
                //Reading the attributes
                foreach (Attribute attribute in AttributeArray) {
                    if (attribute is MinimumAttribute) {
                        var tmp = attribute as MinimumAttribute;
                        this.MinimumRange = tmp!.Minimum;
                    }
                    if (attribute is MaximumAttribute) {
                        var tmp = attribute as MaximumAttribute;
                        this.MaximumRange = tmp!.Maximum;
                    }
                    if (attribute is LabelAttribute) {
                        var tmp = attribute as LabelAttribute;
                        this.caption = tmp!.Name;
                    }
                    if (attribute is PropertyOrderAttribute) {
                        var tmp = attribute as PropertyOrderAttribute;
                        this.displayOrder = tmp!.PrimaryRank;
                    }
                    if (attribute is Units.UnitAttribute) {
                        var tmp = attribute as Units.UnitAttribute;
                        unitType = tmp!.UnitType;
                    }
                    if (attribute is CategoryAttribute) {
                        var tmp = attribute as CategoryAttribute;
                        category = tmp!.Category;
                    }
                    if (attribute is System.ComponentModel.DescriptionAttribute) {
                        var tmp = attribute as System.ComponentModel.DescriptionAttribute;
                        // The description is translated through LocalizationManager, and the raw
                        // text is used when the translation is empty; literal backslash-n pairs
                        // are then removed, not turned into line breaks.
                        description = LocalizationManager.GetTranslatedText(aTargetType, tmp!.Description);
                        if (description == string.Empty) {
                            description = tmp.Description;
                        }
                        description = description.Replace("\\n", string.Empty);
                    }
                    if (attribute is FormatAttribute) {
                        var tmp = attribute as FormatAttribute;
                        formatString = tmp!.Format;
                        // Example: "Scientific|F2" splits into "Scientific", which sets
                        // scientific, and "F2", whose text after the first character gives 2
                        // places. Convert.ToInt32 throws FormatException if that remainder is not
                        // a whole number, and only a count of zero changes EditFormat here.
                        splitString = formatString.Split(new[] {
                            '|'
                        }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string splString in splitString) {
                            if (splString.StartsWith("Scientific", true, null)) {
                                scientific = true;
                            } else {
                                splitFormatString = splString;
                                string numValue =
                                    splitFormatString.Substring(1, splitFormatString.Length - 1);
                                noOfDecimalPlaces = Convert.ToInt32(numValue);
                                if (noOfDecimalPlaces == 0) {
                                    this.EditFormat.FormatString = "F0";
                                }
                            }
                        }
                    }
                    // Checked after every attribute, so once scientific is set both formats become
                    // e3 whatever order the attributes come in.
                    if (scientific) {
                        this.DisplayFormat.FormatType = FormatType.Numeric;
                        this.DisplayFormat.FormatString = "e3";
                        this.EditFormat.FormatType = FormatType.Numeric;
                        this.EditFormat.FormatString = "e3";
                    }
                }
            }
        }

        /// <summary>
        /// Clears isNotValid when the editor gains focus, so the result of the last validation does
        /// not block a new edit.
        /// </summary>
        private void OnGeoRepositoryTextEditEnter(object sender, EventArgs e) {
            isNotValid = false;
        }

        /// <summary>
        /// Formats a localized template with the description, a line break, the range in user units
        /// and the unit name; unitless properties use a separate template key. The hint stays up
        /// for 2000 ms, and no hint is shown while IsToolTipVisible is false.
        /// </summary>
        private void OnGeoRepositoryTextEditMouseEnter(object sender, EventArgs e) {
            GeoTextEditToolTipController.AutoPopDelay = 2000;
            if (this.IsToolTipVisible) {
                if ((customHint != string.Empty) || (customHint == null)) {
                    if (unitType != UnitType.None) {
                        GeoTextEditToolTipController.ShowHint(string.Format(
                            LocalizationManager.GetTranslatedText(this, "GeoTextEditToolTip"),
                            description, "\n",
                            UnitsManager.GetUserValue(unitType, MinimumRange),
                            UnitsManager.GetUserValue(unitType, MaximumRange),
                            UnitsManager.GetUserUnitString(unitType)));
                    } else {
                        GeoTextEditToolTipController.ShowHint(string.Format(
                            LocalizationManager.GetTranslatedText(this,
                                "GeoTextEditNonDimensionalToolTip"), description,
                            "\n",
                            UnitsManager.GetUserValue(unitType, MinimumRange),
                            UnitsManager.GetUserValue(unitType, MaximumRange),
                            UnitsManager.GetUserUnitString(unitType)));
                    }
                } else if (customHint.Length != 0) {
                    GeoTextEditToolTipController.ShowHint(customHint);
                }
            }
        }

        /// <summary>
        /// Filters keystrokes before they reach the text. Minus and decimal keys are handled first
        /// and return, so the later branches see only other keys.
        /// </summary>
        private void OnKeyDownGeoRepositoryTextEdit(object sender, KeyEventArgs e) {
            int count = 0;
            TextEdit txtEdt = sender as TextEdit;

            if ((e.KeyData == Keys.OemMinus) || (e.KeyData == Keys.Subtract)) {
                //Scenario for Minus Symbol
                string text = txtEdt!.Text;
                // The number of minus signs already present decides below whether another may be
                // added.
                for (int i = 0; i < text.Length; i++) {
                    if (text[i] == '-') {
                        count++;
                    }
                }
                // In scientific mode a minus typed right after the exponent letter is inserted at
                // the caret as the exponent sign.
                if (scientific && (txtEdt.SelectionLength == 0) && (txtEdt.SelectionStart > 0) &&
                    (text[txtEdt.SelectionStart - 1] == 'e') &&
                    !text.Substring(txtEdt.SelectionStart).StartsWith("-")) {
                    return;
                }
                // Otherwise a minus key with no selection and a non-empty text puts the sign at
                // the front instead of at the caret. The key press itself is then suppressed, so
                // only one '-' is ever added.
                if ((count == 0) && (txtEdt.SelectionLength == 0) && (txtEdt.Text.Length != 0)) //Number of minus symbol should not exceed 1
                {
                    manualValidation = true;
                    var insertMinus = txtEdt.Text.Insert(0, "-");
                    txtEdt.Text = insertMinus;
                    manualValidation = false;
                    e.SuppressKeyPress = true;
                } else if ((count == 1) && (txtEdt.SelectionLength > 0) &&
                           (txtEdt.SelectedText.Contains("-"))) {
                    manualValidation = true;
                    manualValidation = false;
                } else if (count > 0) {
                    // Example: with "-5" and the caret at the end, the key is dropped. When there
                    // is no sign yet and there is either a selection or an empty text, no branch
                    // matches and the minus is typed normally. When the only sign lies inside the
                    // selection, the key also goes through and replaces the selection.
                    e.SuppressKeyPress = true;
                }
                count = 0;
                return;
            }
            // second scenario, for Decimal symbol
            if ((e.KeyData == Keys.OemPeriod) || (e.KeyData == Keys.Decimal)) {
                string text = txtEdt!.Text;
                for (int i = 0; i < text.Length; i++) {
                    if (text[i] == '.') {
                        count++;
                    }
                }
                // With zero places, count is raised so the point is always refused; otherwise only
                // a second point is refused, as in "3.1".
                if (noOfDecimalPlaces == 0) {
                    count = count + 1;
                }
                if (count > 0) //Number of decimal symbol should not exceed 1
                {
                    e.SuppressKeyPress = true;
                }
                count = 0;
                return;
            }
            // Keys that are not a top-row or keypad digit, Enter, Backspace, Delete, an arrow or
            // Tab, and are pressed without Alt or Ctrl, are refused. The one exception is the E
            // key in scientific mode while the text holds no lowercase 'e'.
            if ((e.KeyCode < Keys.D0) || (e.KeyCode > Keys.D9)) {
                if ((!e.Alt)
                    && (!e.Control)
                    && ((e.KeyCode < Keys.NumPad0) || (e.KeyCode > Keys.NumPad9))
                    && (e.KeyCode != Keys.Enter)
                    && (e.KeyCode != Keys.Back)
                    && (e.KeyCode != Keys.Delete)
                    && (e.KeyCode != Keys.Left)
                    && (e.KeyCode != Keys.Down)
                    && (e.KeyCode != Keys.Right)
                    && (e.KeyCode != Keys.Up)
                    && (e.KeyCode != Keys.Tab)) {
                    manualValidation = false;

                    if (!scientific) {
                        e.SuppressKeyPress = true;
                    } else if (e.KeyCode != Keys.E) {
                        e.SuppressKeyPress = true;
                    } else {
                        string text = txtEdt!.Text;
                        for (int i = 0; i < text.Length; i++) {
                            if (text[i] == 'e') {
                                count++;
                            }
                        }
                        if (count > 0) //Number of exponent symbol should not exceed 1
                        {
                            e.SuppressKeyPress = true;
                        }
                        count = 0;
                    }
                    return;
                }
            } else {
                // For top-row digits, Shift is refused because it produces a symbol. A digit typed
                // with no selection right before a '-' is also refused, so the caret at 0 in "-5"
                // rejects '7'.
                if ((e.Shift) || ((txtEdt!.Text.Length != txtEdt.SelectionStart) &&
                                  (txtEdt.SelectionLength == 0) &&
                                  (txtEdt.Text.Substring(txtEdt.SelectionStart, 1) == "-"))) {
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Clamps the typed value against the range converted to user units; text that is only "-"
        /// or "." first becomes "0.000".
        /// </summary>
        private void OnValidateSimpleTextEdit(object sender, CancelEventArgs e) {
            var txtEdt = sender as TextEdit;
            double userMinimum = UnitsManager.GetUserValue(unitType,
                Convert.ToDouble(MinimumRange));
            double userMaximum = UnitsManager.GetUserValue(unitType,
                Convert.ToDouble(MaximumRange));
            double temptxt = 0.0;
            try {
                if ((txtEdt!.Text == "-") || (txtEdt.Text == ".")) {
                    txtEdt.Text = "0.000";
                }
                temptxt = Convert.ToDouble(txtEdt.Text);
            } catch {
                // Text that cannot be parsed becomes 0 when the minimum allows it. Otherwise it
                // becomes the minimum in user units and isNotValid is set, so the range check
                // below is skipped; temptxt stays 0.0 on this path.
                bool fetchValidationStatus = GetValidationStatus();
                if (fetchValidationStatus) {
                    if (MinimumRange <= 0.0) {
                        txtEdt.EditValue = 0;
                        isNotValid = false;
                    } else {
                        txtEdt.EditValue = UnitsManager.GetUserValue(unitType, MinimumRange);
                        isNotValid = true;
                    }
                }
            }

            bool status = GetValidationStatus();
            if (status) {
                if (!isNotValid) {
                    // The value is compared with the bounds converted to the user's units. An
                    // out-of-range value is set to that bound, and cast to int when the format has
                    // no decimal places. isValidated is set so the next parse clears isNotValid.
                    if (temptxt < userMinimum) {
                        isNotValid = true;
                        // isValidated stays false while EditValue is assigned, so a parse during
                        // the assignment leaves isNotValid set.
                        isValidated = false;
                        if (noOfDecimalPlaces > 0) {
                            txtEdt.EditValue = userMinimum;
                        } else {
                            // Convert.ToInt32 rounds to the nearest whole number, with halves
                            // going to even, so 2.5 becomes 2.
                            txtEdt.EditValue = Convert.ToInt32(userMinimum);
                        }
                        isValidated = true;
                    } else if (temptxt > userMaximum) {
                        isNotValid = true;
                        isValidated = false;
                        if (noOfDecimalPlaces > 0) {
                            txtEdt.EditValue = userMaximum;
                        } else {
                            txtEdt.EditValue = Convert.ToInt32(userMaximum);
                        }
                        isValidated = true;
                    } else {
                        // In range: all three flags are cleared, so the next modified parse may
                        // convert the value to base units.
                        isValidated = false;
                        isNotValid = false;
                        manualValidation = false;
                    }
                } else {
                    // A value already marked invalid is not rechecked; clearing isValidated means
                    // the next parse keeps isNotValid set.
                    isValidated = false;
                }
            }
        }

        private bool GetValidationStatus() {
            return true;
        }

        /// <summary>
        /// Builds the shown text from the stored value converted to user units; "-", an empty
        /// string and "Point" count as zero. Any non-zero place count shows three decimals, so
        /// 2.34567 shows as "2.346" when the conversion leaves it unchanged. DisplayFormat is
        /// rewritten on each call.
        /// </summary>
        private void OnCustomDisplayTextSimpleTextEdit(object sender, CustomDisplayTextEventArgs e) {
            var repositoryItem = sender as RepositoryItemTextEdit;
            double dblValue = 0.0;

            if (e.Value is not null) {
                if ((e.Value.ToString() != "-")
                    && (e.Value.ToString() != string.Empty)
                    && (!e.Value.Equals("Point"))) {
                    dblValue = Convert.ToDouble(e.Value);
                }

                if (!scientific) {
                    if (noOfDecimalPlaces != 0) {
                        if (dblValue != 0.0) {
                            e.DisplayText = string.Format("{0:F3}",
                                Math.Round(UnitsManager.GetUserValue(unitType, dblValue), 3));
                        } else {
                            e.DisplayText = "0.000";
                        }

                        this.DisplayFormat.FormatType = FormatType.Numeric;
                        this.DisplayFormat.FormatString = "F3";
                    } else {
                        // With zero places, a zero value leaves the editor's own display text as
                        // it is.
                        if (dblValue != 0.0) {
                            e.DisplayText = string.Format("{0:F0}",
                                Math.Round(UnitsManager.GetUserValue(unitType, dblValue),
                                    0));
                            this.DisplayFormat.FormatType = FormatType.Numeric;
                            this.DisplayFormat.FormatString = "F0";
                        }
                    }
                } else {
                    // Example: 12345.678 in user units shows as "1.235e+004".
                    e.DisplayText = string.Format("{0:e3}",
                        Math.Round(UnitsManager.GetUserValue(unitType, dblValue), 3));
                    this.DisplayFormat.FormatType = FormatType.Numeric;
                    this.DisplayFormat.FormatString = "e3";
                }
            }
            // The text turns red if the value goes below the MinimumAttribute or above the
            // MaximumAttribute of this column's property. The colour is reset first on each call.
            if (itemType is not null) {
                repositoryItem!.Appearance.ForeColor = System.Drawing.Color.Empty;
                // The bounds are compared with the raw value before unit conversion. Only
                // attributes whose exact type is MinimumAttribute or MaximumAttribute count,
                // unlike the is checks in SetPropertyValues.
                foreach (var pinfo in itemType.GetProperties()) {
                    if (pinfo.Name != GetPropertyName) {
                        continue;
                    }
                    foreach (object obj in pinfo.GetCustomAttributes(false)) {
                        if (obj.GetType() == typeof(MinimumAttribute)) {
                            if (Convert.ToDouble(dblValue) <
                                ((MinimumAttribute)obj).Minimum) {
                                repositoryItem!.Appearance.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (obj.GetType() == typeof(MaximumAttribute)) {
                            if (Convert.ToDouble(dblValue) >
                                ((MaximumAttribute)obj).Maximum) {
                                repositoryItem!.Appearance.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unmodified text: the incoming value is converted to user units, rounded to three places
        /// in scientific mode, and onParsing is cleared. Modified text that is valid, not under
        /// manual validation and with onParsing clear: EditValue is converted to base units and
        /// passed on as a string. onParsing is then set, so later parses leave the value alone
        /// until another unmodified parse.
        /// </summary>
        private void OnParseEditValueRepositoryTextEditLib(object sender, ConvertEditValueEventArgs e) {
            var txtEdt = sender as TextEdit;

            if (!txtEdt!.IsModified) {
                if (!scientific) {
                    e.Value =
                        UnitsManager.GetUserValue(unitType,
                            Convert.ToDouble(e.Value));
                } else {
                    e.Value =
                        Math.Round(UnitsManager.GetUserValue(unitType,
                            Convert.ToDouble(e.Value)), 3);
                }
                onParsing = false;
            } else {
                // isValidated marks a value Validating has already clamped, so its isNotValid no
                // longer blocks the conversion.
                if (isValidated) {
                    isNotValid = false;
                }
                if (!isNotValid && !manualValidation && !onParsing) {
                    // A failed conversion is ignored and e.Value keeps its incoming value.
                    try {
                        double dblValue = UnitsManager.GetBaseValue(unitType,
                            Convert.ToDouble(txtEdt.EditValue));
                        onParsing = true;
                        e.Value = dblValue.ToString();
                    } catch {
                    }
                }
            }
        }

        /// <summary>
        /// On leaving a modified, valid editor, EditValue is converted to base units and written to
        /// both EditValue and Text. onParsing is set first so the parse handler does not convert
        /// the same value again, and manualValidation ends up true. A failed conversion is ignored.
        /// </summary>
        private void OnLeaveRepositoryTextEditLib(object sender, EventArgs e) {
            var txtEdt = sender as TextEdit;

            double dblValue = 0.0;

            if (txtEdt!.IsModified) {
                if (!isNotValid) {
                    try {
                        dblValue = UnitsManager.GetBaseValue(unitType,
                            Convert.ToDouble(txtEdt.EditValue));

                        onParsing = true;
                        manualValidation = false;
                        txtEdt.EditValue = dblValue;
                        txtEdt.Text = dblValue.ToString();
                        manualValidation = true;
                    } catch {
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by SetPropertyValues(Type, string), and empty if only the attribute-array
        /// overload is used; the display handler matches it to find the range attributes.
        /// </summary>
        public string GetPropertyName { get; private set; } = "";

        /// <summary>
        /// Bounds in base units; the handlers convert them with UnitsManager.GetUserValue before
        /// showing them or comparing them with typed text.
        /// </summary>
        public double MinimumRange { get; set; }

        public double MaximumRange { get; set; }

        public bool IsUnitsAlreadySet { get; set; }

        public bool IsToolTipVisible { get; set; } = true;

        #endregion
    }
}
