using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Rectangle = System.Drawing.Rectangle;

namespace Quarovan.Standard.Forms
{
    public class ProgressBarWithText : UserControl
    {
        private IContainer components = null;
        private ProgressBar ProgressBar;
        private TransparentLabel TransparentLabel;
        private string annotationText;

        public ProgressBarWithText()
        {
            this.InitializeComponent();

            // the control paints itself
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        public ProgressBarWithText(AnnotationType type = AnnotationType.Percentage, Font font = null) : this()
        {
            this.LabelAnnotationType = type;
            this.AnnotationFontAlignment = type == AnnotationType.CustomText ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
            if (font != null)
            {
                this.AnnotationFont = font;
            }
        }

        public int Value
        {
            get => this.ProgressBar.Value;
            set
            {
                this.ProgressBar.Value = value;
                this.UIThreadBlockFix();
            }
        }

        public int Minimum
        {
            get => this.ProgressBar.Minimum;
            set => this.ProgressBar.Minimum = value;
        }

        public int Maximum
        {
            get => this.ProgressBar.Maximum;
            set => this.ProgressBar.Maximum = value;
        }

        public int Step
        {
            get => this.ProgressBar.Step;
            set => this.ProgressBar.Step = value;
        }

        public AnnotationType LabelAnnotationType { get; set; }

        public Font AnnotationFont
        {
            get => this.TransparentLabel.Font;
            set => this.TransparentLabel.Font = value;
        }
        
        public string AnnotationText 
        { 
            get => annotationText;
            set
            {
                annotationText = value;
                this.LabelAnnotationType = AnnotationType.CustomText;
            }
        }

        public ContentAlignment AnnotationFontAlignment
        {
            get => this.TransparentLabel.TextAlign;
            set => this.TransparentLabel.TextAlign = value;
        }

        public void Increment(int step)
        {
            ProgressBar.Increment(step);
            ProgressBar.Refresh();
            UIThreadBlockFix();
        }

        public void PerformStep()
        {
            ProgressBar.PerformStep();
            ProgressBar.Refresh();
            UIThreadBlockFix();
        }

        public double ProgressBarPercentageCompleted()
        {
            var minimum = ProgressBar.Minimum;
            var maximum = ProgressBar.Maximum;

            var percentage = (double) (ProgressBar.Value - minimum) / (maximum - minimum);
            var completed = 100 * percentage;
            return completed;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.ProgressBar.SendToBack();
            this.TransparentLabel.BringToFront();
            this.TransparentLabel.Text = BuildAnnotationText();
            this.TransparentLabel.Invalidate(); // Forces a repaint
        }

        private void UIThreadBlockFix()
        {
            // windows forms bug: setting a high progress bar large value takes 10 seconds
            // prevent by this dirty fix
            if (ProgressBar.Value == ProgressBar.Maximum)
            {
                ProgressBar.Value = ProgressBar.Value - 1;
                ProgressBar.Value = ProgressBar.Value + 1;
            }
            else
            {
                ProgressBar.Value = ProgressBar.Value + 1;
                ProgressBar.Value = ProgressBar.Value - 1;
            }
        }

        private string BuildAnnotationText()
        {
            if (this.LabelAnnotationType == AnnotationType.None)
            {
                return "";
            }

            if (this.LabelAnnotationType == AnnotationType.Percentage)
            {
                int percentageComplete = (int)Math.Round(ProgressBarPercentageCompleted());
                return $"{percentageComplete}%";
            }

            if (this.LabelAnnotationType == AnnotationType.CustomText)
            {
                return this.AnnotationText;
            }

            return "";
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
            this.ProgressBar = new ProgressBar();
            this.TransparentLabel = new TransparentLabel();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.ProgressBar.Dock = DockStyle.Fill;
            this.ProgressBar.Location = new Point(0, 0);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new Size(236, 25);
            this.ProgressBar.TabIndex = 0;
            // 
            // transparentLabel
            // 
            this.TransparentLabel.BackColor = Color.Transparent;
            this.TransparentLabel.Dock = DockStyle.Fill;
            this.TransparentLabel.Location = new Point(0, 0);
            this.TransparentLabel.Name = "TransparentLabel";
            this.TransparentLabel.Size = new Size(236, 25);
            this.TransparentLabel.TabIndex = 1;
            this.TransparentLabel.Text = "label...";
            this.TransparentLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ProgressBarWithText
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.TransparentLabel);
            this.Controls.Add(this.ProgressBar);
            this.Name = "ProgressBarWithText";
            this.Size = new Size(236, 25);
            this.ResumeLayout(false);
        }

        public enum AnnotationType
        {
            Percentage,
            CustomText,
            None
        }
    }
}
