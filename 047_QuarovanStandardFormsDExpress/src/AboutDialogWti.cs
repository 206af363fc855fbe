/*
 * Shows a fixed-size "about" dialog whose controls are built by InitializeComponent and then
 * adjusted in the constructor. A non-null bitmap becomes the outer table's background and size.
 * Fonts shrink on high-DPI screens, the version label is filled from About.Version, and most
 * labels are passed to LocalizationSupport. The OK button, also the form's cancel button, closes
 * the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress;

// ReSharper disable once InconsistentNaming
public class AboutDialogWti : Form
{
    private IContainer components;
    protected DBTableLayoutPanel mainTableLayout;
    protected DBTableLayoutPanel SplashInfoPanel;
    protected Label TelephoneNumberLabel;
    protected Label TelephoneNumberText;
    protected Label WebsiteLabel;
    protected Label WebsiteText;
    protected Label VersionLabel;
    protected Label VersionText;
    protected Label DescriptionText;
    private Button ButtonOk;

    public AboutDialogWti(Bitmap aboutImage)
    {
        InitializeComponent();

        if (aboutImage != null)
        {
            // The image is not stretched, so sizing the table to the image shows it exactly once.
            mainTableLayout.Size = aboutImage.Size;
            mainTableLayout.BackgroundImage = aboutImage;
        }

        // At 96 DPI the scale is 1 and nothing changes; at 144 DPI it is 0.667, below 0.9, so the
        // fonts shrink.
        float screenScale = 96f / GetScreenDpi();
        // Make the fonts smaller on a high-DPI screen.
        if (screenScale < 0.9)
        {
            VersionLabel.Font = GetAdjustedSizeFont(VersionLabel.Font, screenScale);
            VersionText.Font = GetAdjustedSizeFont(VersionText.Font, screenScale);
            DescriptionText.Font = GetAdjustedSizeFont(DescriptionText.Font, screenScale);
            WebsiteLabel.Font = GetAdjustedSizeFont(WebsiteLabel.Font, screenScale);
            WebsiteText.Font = GetAdjustedSizeFont(WebsiteText.Font, screenScale);
            TelephoneNumberLabel.Font = GetAdjustedSizeFont(TelephoneNumberLabel.Font, screenScale);
            TelephoneNumberText.Font = GetAdjustedSizeFont(TelephoneNumberText.Font, screenScale);
        }

        VersionText.Text = Quarovan.Standard.About.Version;

        // VersionText and ButtonOk are not passed here, so the version string set just above is
        // kept as is.
        LocalizationSupport.RegisterAndTranslate(GetType(),
                                                    VersionLabel,
                                                    DescriptionText,
                                                    WebsiteLabel,
                                                    WebsiteText,
                                                    TelephoneNumberLabel,
                                                    TelephoneNumberText);
    }

    private void ButtonOk_Click(object sender, EventArgs e)
    {
        Close();
    }

    private float GetScreenDpi()
    {
        // The DPI is read from a Graphics made for this form, which is disposed right after the
        // read.
        Graphics g = CreateGraphics();
        float dpiY = g.DpiY;
        g.Dispose();
        return dpiY;
    }

    private Font GetAdjustedSizeFont(Font font, float scale)
    {
        // Family and style are kept and only the size is scaled: 9.75 × 0.667 gives about 6.5.
        return new Font(font.FontFamily, font.Size * scale, font.Style);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ButtonOk = new Button();
        mainTableLayout = new DBTableLayoutPanel();
        SplashInfoPanel = new DBTableLayoutPanel();
        TelephoneNumberLabel = new Label();
        TelephoneNumberText = new Label();
        WebsiteLabel = new Label();
        WebsiteText = new Label();
        VersionLabel = new Label();
        VersionText = new Label();
        DescriptionText = new Label();
        mainTableLayout.SuspendLayout();
        SplashInfoPanel.SuspendLayout();
        SuspendLayout();
        //
        // ButtonOk
        //
        ButtonOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
        ButtonOk.DialogResult = DialogResult.Cancel;
        ButtonOk.Location = new Point(409, 56);
        ButtonOk.Margin = new Padding(8);
        ButtonOk.Name = "ButtonOk";
        SplashInfoPanel.SetRowSpan(ButtonOk, 2);
        ButtonOk.Size = new Size(75, 23);
        ButtonOk.TabIndex = 12;
        ButtonOk.Text = "OK";
        ButtonOk.UseVisualStyleBackColor = true;
        ButtonOk.Click += ButtonOk_Click;
        //
        // mainTableLayout
        //
        mainTableLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        mainTableLayout.BackColor = Color.Transparent;
        mainTableLayout.BackgroundImageLayout = ImageLayout.None;
        mainTableLayout.ColumnCount = 1;
        mainTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        mainTableLayout.Controls.Add(SplashInfoPanel, 0, 1);
        mainTableLayout.Location = new Point(0, 0);
        mainTableLayout.Margin = new Padding(0);
        mainTableLayout.Name = "mainTableLayout";
        mainTableLayout.RowCount = 2;
        mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        mainTableLayout.RowStyles.Add(new RowStyle());
        mainTableLayout.Size = new Size(492, 312);
        mainTableLayout.TabIndex = 8;
        //
        // SplashInfoPanel
        //
        SplashInfoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        SplashInfoPanel.AutoSize = true;
        SplashInfoPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        SplashInfoPanel.BackColor = Color.Transparent;
        SplashInfoPanel.ColumnCount = 3;
        SplashInfoPanel.ColumnStyles.Add(new ColumnStyle());
        SplashInfoPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        SplashInfoPanel.ColumnStyles.Add(new ColumnStyle());
        SplashInfoPanel.Controls.Add(TelephoneNumberLabel, 0, 3);
        SplashInfoPanel.Controls.Add(TelephoneNumberText, 1, 3);
        SplashInfoPanel.Controls.Add(WebsiteLabel, 0, 2);
        SplashInfoPanel.Controls.Add(WebsiteText, 1, 2);
        SplashInfoPanel.Controls.Add(VersionLabel, 0, 0);
        SplashInfoPanel.Controls.Add(VersionText, 1, 0);
        SplashInfoPanel.Controls.Add(DescriptionText, 0, 1);
        SplashInfoPanel.Controls.Add(ButtonOk, 2, 2);
        SplashInfoPanel.Location = new Point(0, 225);
        SplashInfoPanel.Margin = new Padding(0);
        SplashInfoPanel.Name = "SplashInfoPanel";
        SplashInfoPanel.RowCount = 4;
        SplashInfoPanel.RowStyles.Add(new RowStyle());
        SplashInfoPanel.RowStyles.Add(new RowStyle());
        SplashInfoPanel.RowStyles.Add(new RowStyle());
        SplashInfoPanel.RowStyles.Add(new RowStyle());
        SplashInfoPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        SplashInfoPanel.Size = new Size(492, 87);
        SplashInfoPanel.TabIndex = 6;
        //
        // TelephoneNumberLabel
        //
        TelephoneNumberLabel.AutoSize = true;
        TelephoneNumberLabel.BackColor = Color.Transparent;
        TelephoneNumberLabel.Font = new Font("Arial",
                                                9.75F,
                                                FontStyle.Bold,
                                                GraphicsUnit.Point,
                                                (byte)0);
        TelephoneNumberLabel.Location = new Point(3, 68);
        TelephoneNumberLabel.Margin = new Padding(3);
        TelephoneNumberLabel.Name = "TelephoneNumberLabel";
        TelephoneNumberLabel.Size = new Size(116, 16);
        TelephoneNumberLabel.TabIndex = 1;
        TelephoneNumberLabel.Text = "Telefoonnummer";
        //
        // TelephoneNumberText
        //
        TelephoneNumberText.AutoSize = true;
        TelephoneNumberText.BackColor = Color.Transparent;
        TelephoneNumberText.Font = new Font("Arial",
                                                9.75F,
                                                FontStyle.Regular,
                                                GraphicsUnit.Point,
                                                (byte)0);
        TelephoneNumberText.Location = new Point(125, 68);
        TelephoneNumberText.Margin = new Padding(3);
        TelephoneNumberText.Name = "TelephoneNumberText";
        TelephoneNumberText.Size = new Size(109, 16);
        TelephoneNumberText.TabIndex = 4;
        TelephoneNumberText.Text = "HelpdeskTelefoon";
        //
        // WebsiteLabel
        //
        WebsiteLabel.AutoSize = true;
        WebsiteLabel.BackColor = Color.Transparent;
        WebsiteLabel.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        WebsiteLabel.Location = new Point(3, 46);
        WebsiteLabel.Margin = new Padding(3);
        WebsiteLabel.Name = "WebsiteLabel";
        WebsiteLabel.Size = new Size(59, 16);
        WebsiteLabel.TabIndex = 0;
        WebsiteLabel.Text = "Website";
        //
        // WebsiteText
        //
        WebsiteText.AutoSize = true;
        WebsiteText.BackColor = Color.Transparent;
        WebsiteText.Font = new Font("Arial",
                                        9.75F,
                                        FontStyle.Regular,
                                        GraphicsUnit.Point,
                                        (byte)0);
        WebsiteText.Location = new Point(125, 46);
        WebsiteText.Margin = new Padding(3);
        WebsiteText.Name = "WebsiteText";
        WebsiteText.Size = new Size(72, 16);
        WebsiteText.TabIndex = 3;
        WebsiteText.Text = "WebsiteUrl";
        //
        // VersionLabel
        //
        VersionLabel.AutoSize = true;
        VersionLabel.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        VersionLabel.Location = new Point(3, 3);
        VersionLabel.Margin = new Padding(3);
        VersionLabel.Name = "VersionLabel";
        VersionLabel.Size = new Size(47, 16);
        VersionLabel.TabIndex = 7;
        VersionLabel.Text = "Versie";
        //
        // VersionText
        //
        VersionText.AutoSize = true;
        VersionText.Font = new Font("Arial",
                                        9.75F,
                                        FontStyle.Regular,
                                        GraphicsUnit.Point,
                                        (byte)0);
        VersionText.Location = new Point(125, 3);
        VersionText.Margin = new Padding(3);
        VersionText.Name = "VersionText";
        VersionText.Size = new Size(64, 16);
        VersionText.TabIndex = 8;
        VersionText.Text = "<#.#.#.#>";
        //
        // DescriptionText
        //
        DescriptionText.AutoSize = true;
        SplashInfoPanel.SetColumnSpan(DescriptionText, 3);
        DescriptionText.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        DescriptionText.Location = new Point(3, 25);
        DescriptionText.Margin = new Padding(3);
        DescriptionText.Name = "DescriptionText";
        DescriptionText.Size = new Size(92, 15);
        DescriptionText.TabIndex = 9;
        DescriptionText.Text = "HelpdeskWater";
        //
        // AboutDialogWti
        //
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        CancelButton = ButtonOk;
        ClientSize = new Size(499, 324);
        base.Controls.Add(mainTableLayout);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = nameof(AboutDialogWti);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        base.Text = "Over";
        mainTableLayout.ResumeLayout(false);
        mainTableLayout.PerformLayout();
        SplashInfoPanel.ResumeLayout(false);
        SplashInfoPanel.PerformLayout();
        ResumeLayout(false);
    }
}
