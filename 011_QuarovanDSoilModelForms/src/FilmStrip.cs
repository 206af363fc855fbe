/*
 * Renders each stochastic soil profile of the selected model into a 500 by 500 image with a
 * private SpatialEditor, then lays out a horizontal row of square image buttons that starts at
 * startThumbnailIndex. Refresh disposes the old buttons and rebuilds the images and the row, and
 * the arrow buttons move startThumbnailIndex by one and call Refresh(false) so the offset is kept.
 * thumbnailList, startThumbnailIndex and thumbnailButtonsShown are rewritten by each
 * SetupThumbnails pass and then read by SetButtonStates. Clicking a thumbnail only publishes its
 * stochastic profile through DataEventPublisher.SelectionChanged; the highlight follows
 * SelectedStochasticSoilProfile on the next Refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.Maps;
using DevExpress.XtraEditors;
using Image = System.Drawing.Image;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Film strip for showing thumbnails of stochastic soil profiles.
    /// </summary>
    public class FilmStrip : XtraUserControl
    {
        // Margin size around thumbnail in thumbnailsPanel.
        private const int thumbnailHeightMarginSize = 10;
        private const int thumbnailWidthMarginSize = 10;
        // Separator size at the right of the thumbnail in thumbnailsPanel.
        private const int thumbnailSubPanelSeparatorSize = 20;
        // The SpatialEditor instance used to create the thumbnails.
        private readonly SpatialEditor spatialEditor;
        // List of the thumbnails of all stochastic soil profiles of the selected model.
        private readonly List<Image> thumbnailList = new List<Image>();
        // The 'highlighted' color of the thumbnail for the selected stochastic soil profile.
        private readonly Color thumbnailSelectedColor;
        // Index of first thumbnail to show in thumbnailsPanel.
        private int startThumbnailIndex;
        // Number of thumbnails (pictures) which are shown in the thumbnailsPanel.
        private int thumbnailButtonsShown;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button buttonLeft;

        private System.Windows.Forms.Button buttonRight;

        private PanelControl thumbnailsPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilmStrip"/> class.
        /// </summary>
        /// <param name="spatialEditorToClone">The spatial editor to clone.</param>
        public FilmStrip(SpatialEditor spatialEditorToClone)
        {
            InitializeComponent();

            // A separate editor is created and filled from the given one by CopyShapeInfos, so the
            // Clear and AddObject calls in SetupThumbnails act on this copy and never on the
            // caller's editor.
            spatialEditor = new SpatialEditor();
            spatialEditorToClone.CopyShapeInfos(spatialEditor);
            // The bounding boxes from DetermineBoundingBoxes are plain Rectangle values, so
            // Rectangle needs a shape type here before SetupThumbnails can add them to the editor.
            spatialEditor.RegisterShapeType(typeof(Rectangle),
                typeof(DrawingBoundingBox));
            spatialEditor.MarginBottom = 55;
            thumbnailSelectedColor = Color.FromArgb(122, 150, 223);
        }

        /// <summary>
        /// Gets or sets the selected stochastic soil model.
        /// </summary>
        /// <value>
        /// The selected stochastic soil model.
        /// </value>
        public StochasticSoilModel SelectedStochasticSoilModel { get; set; }

        /// <summary>
        /// Gets or sets the selected stochastic soil profile.
        /// </summary>
        /// <value>
        /// The selected stochastic soil profile.
        /// </value>
        public StochasticSoilProfile SelectedStochasticSoilProfile { get; set; }

        /// <summary>
        /// Refreshes the FilmStrip control.
        /// </summary>
        /// <param name="reset">When reset is true (default), resets the startThumbnailIndex to the first thumbnail for the selected stochastic soil model.</param>
        public void Refresh(bool reset = true)
        {
            // The arrow buttons pass false so the scroll position survives the rebuild; any other
            // refresh starts again at the first profile.
            if (reset)
            {
                startThumbnailIndex = 0;
            }

            // Must run before SetupThumbnails, because AddTumbnail uses the current child count of
            // thumbnailsPanel as the position of the next thumbnail, so it has to start at zero.
            ClearThumbnails();
            SetupThumbnails();
            base.Refresh();
        }

        #region Quickview private methods & event handlers

        /// <summary>
        /// Clears all image controls from the panel.
        /// </summary>
        private void ClearThumbnails()
        {
            // ToList takes a snapshot first, because disposing a child control removes it from its
            // parent's Controls collection, which would change the collection while it is being
            // enumerated.
            foreach (Control control in thumbnailsPanel.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            thumbnailsPanel.Controls.Clear();
        }

        /// <summary>
        /// Rebuilds thumbnailList with one image per stochastic profile, rendered or placeholder,
        /// so its indices match StochasticSoilProfiles, then adds a button for every profile from
        /// startThumbnailIndex to the end of the list.
        /// </summary>
        private void SetupThumbnails()
        {
            if (SelectedStochasticSoilModel != null
                && SelectedStochasticSoilModel.StochasticSoilProfiles != null)
            {
                // The boxes are computed once over all profiles, so every 1D thumbnail is zoomed
                // to the same extent and every 2D thumbnail to the same extent.
                DetermineBoundingBoxes(SelectedStochasticSoilModel, out Rectangle boundingBox1D,
                    out Rectangle boundingBox2D);
                // Every profile is rendered again on each refresh, including a refresh caused only
                // by scrolling.
                thumbnailList.Clear();

                foreach (SoilProfile soilProfile in SelectedStochasticSoilModel.StochasticSoilProfiles.Select(
                    soilProfile => soilProfile.Profile))
                {
                    if (soilProfile != null)
                    {
                        if (soilProfile is SoilProfile1D soilProfile1D)
                        {
                            // The same editor draws every profile, so the previous profile's
                            // objects are cleared first.
                            spatialEditor.Clear();
                            spatialEditor.AddObject(boundingBox1D);
                            spatialEditor.AddObject(soilProfile1D);
                            spatialEditor.AddList(soilProfile1D.Layers);
                            spatialEditor.EmptySelection = new EmptyShape(soilProfile);
                            spatialEditor.Refresh();
                            // ZoomToExtents runs after Refresh and before GetImage; the extents
                            // include the shared bounding box added first.
                            spatialEditor.ZoomToExtents(true);
                            thumbnailList.Add(spatialEditor.GetImage(500, 500));
                        }
                        else if (soilProfile is SoilProfile2D soilProfile2D
                                 && soilProfile2D.Geometry.Curves.Count > 0)
                        {
                            spatialEditor.Clear();
                            spatialEditor.AddObject(boundingBox2D);
                            spatialEditor.AddObject(soilProfile2D);
                            spatialEditor.AddObject(soilProfile2D.Geometry);
                            spatialEditor.AddList(soilProfile2D.Surfaces);
                            spatialEditor.AddList(soilProfile2D.Geometry.Curves);
                            spatialEditor.EmptySelection = new EmptyShape(soilProfile);
                            spatialEditor.Refresh();
                            spatialEditor.ZoomToExtents(true);
                            thumbnailList.Add(spatialEditor.GetImage(500, 500));
                        }
                        else
                        {
                            // Reached for a 2D profile whose geometry has no curves, or for any
                            // other kind of SoilProfile; a placeholder keeps thumbnailList aligned
                            // with the profile list.
                            thumbnailList.Add(Properties.Resources.EmptyThumbnail);
                        }
                    }
                    else
                    {
                        // A stochastic profile without a Profile still gets a placeholder, so
                        // thumbnailList[index] stays matched to StochasticSoilProfiles[index].
                        thumbnailList.Add(Properties.Resources.EmptyThumbnail);
                    }
                }

                // Brings an offset that has run past the end back to the start. For example, with
                // 3 profiles and startThumbnailIndex 2, one more right click makes it 3, which
                // exceeds 2, so it wraps to 0.
                if (startThumbnailIndex > (SelectedStochasticSoilModel.StochasticSoilProfiles.Count - 1))
                {
                    startThumbnailIndex = 0;
                }

                // AddTumbnail counts up from here once for each sub panel that ends inside the
                // visible panel width.
                thumbnailButtonsShown = 0;
                // Select does not filter anything, so the bound is the profile count. Buttons are
                // also created for profiles past the right edge, and they are placed outside the
                // visible area.
                for (int index = startThumbnailIndex; index < SelectedStochasticSoilModel.StochasticSoilProfiles.Select(
                    soilProfile => soilProfile.Profile).Count(); index++)
                {
                    StochasticSoilProfile profile = SelectedStochasticSoilModel.StochasticSoilProfiles[index];
                    // The highlight comes from comparing each stochastic profile with
                    // SelectedStochasticSoilProfile using ==.
                    FilmStripThumbnail filmStripThumbnail = new FilmStripThumbnail(thumbnailList[index], profile)
                    {
                        Selected = profile == SelectedStochasticSoilProfile
                    };
                    AddTumbnail(filmStripThumbnail);
                }
            }
            else
            {
                // no stochastic profiles available, clear the thumbnail panel.
                ClearThumbnails();
            }

            // Runs after the row is built, because the button states depend on
            // thumbnailButtonsShown.
            SetButtonStates();
        }

        /// <summary>
        /// Spans all profiles in the model; null profiles are skipped by the type tests. Example:
        /// 1D profiles with top/bottom 2/-8 and 1/-12 give maxHeight 2 and height 14, so
        /// boundingBox1D is (-5, 2, 10, 14). Fractions are truncated by the int casts.
        /// </summary>
        private void DetermineBoundingBoxes(StochasticSoilModel stochasticSoilModel, out Rectangle boundingBox1D,
            out Rectangle boundingBox2D)
        {
            // The sentinels let the first matching profile set each extreme.
            double maxHeight = double.MinValue;
            double minHeight = double.MaxValue;
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            foreach (SoilProfile soilProfile in stochasticSoilModel.StochasticSoilProfiles.Select(
                soilProfile => soilProfile.Profile))
            {
                if (soilProfile is SoilProfile1D soilProfile1D)
                {
                    maxHeight = Math.Max(maxHeight, soilProfile1D.TopLevel);
                    minHeight = Math.Min(minHeight, soilProfile1D.BottomLevel);
                }

                if (soilProfile is SoilProfile2D soilProfile2D)
                {
                    maxHeight = Math.Max(maxHeight, soilProfile2D.Geometry.MaxGeometryPointsZ);
                    minHeight = Math.Min(minHeight, soilProfile2D.Geometry.MinGeometryPointsZ);
                    minX = Math.Min(minX, soilProfile2D.Geometry.MinGeometryPointsX);
                    maxX = Math.Max(maxX, soilProfile2D.Geometry.MaxGeometryPointsX);
                }
            }

            double height = Math.Abs(maxHeight - minHeight);
            // The 1D box has a fixed width of 10, from x -5 to 5, and only its vertical range
            // depends on the profiles.
            int width = 10;
            boundingBox1D = new Rectangle(-5, (int)maxHeight, width, (int)height);
            double width2 = Math.Abs(maxX - minX);
            // The 2D box starts at the leftmost geometry point and is as wide as the horizontal
            // span of all 2D geometries.
            boundingBox2D = new Rectangle((int)minX, (int)maxHeight, (int)width2, (int)height);
        }

        /// <summary>
        /// n is the position within the visible row, and thumbnailIndex is the position within the
        /// whole list, which is used only in control names. The sub panel's Left is 20 + (panel
        /// height + 20) * n. With a panel height of 125 and n = 2, that is 20 + 145 * 2 = 310.
        /// </summary>
        private void AddTumbnail(FilmStripThumbnail filmStripThumbnail)
        {
            int n = thumbnailsPanel.Controls.Count;
            int thumbnailIndex = startThumbnailIndex + n;
            string name = thumbnailIndex.ToString(CultureInfo.InvariantCulture);

            //
            // thumbnailSubPanel
            //
            Panel thumbnailSubPanel = new Panel
            {
                Name = "thumbnailSubPanel" + name,
                Top = 0,
                Left = thumbnailSubPanelSeparatorSize,
                Height = thumbnailsPanel.Height,
                Width = thumbnailsPanel.Height,
                BackColor = filmStripThumbnail.Selected ? thumbnailSelectedColor : thumbnailsPanel.BackColor
            };
            if (thumbnailIndex > 0)
            {
                thumbnailSubPanel.Left += ((thumbnailsPanel.Height + thumbnailSubPanelSeparatorSize) * n);
            }

            //
            // thumbnailButton
            //
            int buttonHeight = thumbnailsPanel.Height - thumbnailSubPanelSeparatorSize;
            // The button is square and 20 pixels smaller than its square sub panel; at offset
            // 10,10 this leaves a 10 pixel margin on each side. With a panel height of 125 the
            // button is 105 by 105.
            int buttonWidth = buttonHeight;
            Button thumbnailButton = new Button
            {
                Name = "thumbnailButton" + name,
                Tag = filmStripThumbnail,
                Top = thumbnailHeightMarginSize,
                Left = thumbnailWidthMarginSize,
                Height = buttonHeight,
                Width = buttonWidth,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                Image = ScaleImage(filmStripThumbnail.ThumbnailImage, buttonWidth, buttonHeight),
                Visible = true
            };
            
            thumbnailButton.FlatAppearance.BorderSize = 0;
            thumbnailButton.Click += new EventHandler(Thumbnail_Click);
            // Each new button takes buttonRight's current tab index, and buttonRight is then moved
            // up by one.
            thumbnailButton.TabIndex = buttonRight.TabIndex;
            buttonRight.TabIndex++;
            
            // A new ToolTip is created for each button, and it shows the stochastic profile's
            // ToString text.
            System.Windows.Forms.ToolTip t = new System.Windows.Forms.ToolTip();
            string tip = filmStripThumbnail.StochasticSoilProfile.ToString();
            t.SetToolTip(thumbnailButton, tip);

            thumbnailSubPanel.Controls.Add(thumbnailButton);

            //
            // thumbnailsPanel
            //
            thumbnailsPanel.Controls.Add(thumbnailSubPanel);

            // Only sub panels that end inside the panel count as shown. With width 371 and height
            // 125, the Right values 145, 290 and 435 give two shown thumbnails.
            if (thumbnailSubPanel.Right < thumbnailsPanel.Width)
            {
                thumbnailButtonsShown++;
            }
        }

        /// <summary>
        /// When the panel has no thumbnails, the arrow states are left unchanged. Example with 5
        /// thumbnails and 2 shown: start 0 disables left only, start 3 leaves exactly 2 remaining
        /// and disables right only, and start 1 enables both.
        /// </summary>
        private void SetButtonStates()
        {
            if (thumbnailsPanel.Controls.Count > 0)
            {
                // Number of pictures from the first shown picture up to the end of the list.
                int nRightHiddenThumbnails = thumbnailList.Count - startThumbnailIndex;

                if (thumbnailList.Count <= thumbnailButtonsShown)
                {
                    // There are not enough pictures available to scroll, disable both buttons.
                    buttonLeft.Enabled = false;
                    buttonRight.Enabled = false;
                }
                else if (startThumbnailIndex == 0)
                {
                    // At the start of the pictures list, the '<' button to scroll left should be disabled.
                    buttonLeft.Enabled = false;
                    buttonRight.Enabled = true;
                }
                else if (thumbnailButtonsShown == nRightHiddenThumbnails)
                {
                    // At the end of the pictures list, the '>' button to scroll right should be disabled.
                    buttonLeft.Enabled = true;
                    buttonRight.Enabled = false;
                }
                else
                {
                    buttonLeft.Enabled = true;
                    buttonRight.Enabled = true;
                }
            }
        }

        private void ButtonLeftClick(object sender, EventArgs e)
        {
            // Stops at zero, so the offset never goes negative.
            if (startThumbnailIndex > 0)
            {
                startThumbnailIndex--;
                Refresh(false);
            }
        }

        private void ButtonRightClick(object sender, EventArgs e)
        {
            // There is no upper bound here; the right arrow is disabled at the end of the list by
            // SetButtonStates, and SetupThumbnails wraps an offset that runs past the end.
            if (thumbnailsPanel.Controls.Count > 0)
            {
                startThumbnailIndex++;
                Refresh(false);
            }
        }

        private void Thumbnail_Click(object sender, EventArgs e)
        {
            if (sender is System.Windows.Forms.Button senderButton)
            {
                if (senderButton.Tag is FilmStripThumbnail filmStripThumbnail)
                {
                    StochasticSoilProfile soilProfile = filmStripThumbnail.StochasticSoilProfile;
                    if (soilProfile != null)
                    {
                        // Only the selection is published; this control's highlight changes when
                        // SelectedStochasticSoilProfile is set and Refresh runs again.
                        DataEventPublisher.SelectionChanged(soilProfile);
                    }
                }
            }
        }

        /// <summary>
        /// Fits the image inside width by height and keeps its aspect ratio by using the smaller of
        /// the two ratios. A 500 by 500 image into 105 by 105 gives a ratio of 0.21 and a size of
        /// 105 by 105. When a target size is zero or below, or the size already matches, the
        /// original image is returned as it is.
        /// </summary>
        private Image ScaleImage(Image image, int width, int height)
        {
            Image scaledImage = image;
            if (width > 0 && height > 0)
            {
                if (width != image.Width || height != image.Height)
                {
                    // The width and height differ, we need to scale the image
                    double widthPercentage = 1;
                    double heightPercentage = 1;
                    if (image.Width > 0)
                    {
                        widthPercentage = (double)width / image.Width;
                    }
                    if (image.Height > 0)
                    {
                        heightPercentage = (double)height / image.Height;
                    }

                    if (widthPercentage < heightPercentage)
                    {
                        scaledImage = image.GetThumbnailImage((int)(image.Width * widthPercentage), (int)(image.Height * widthPercentage), ThumbnailCallback, IntPtr.Zero);
                    }
                    else
                    {
                        scaledImage = image.GetThumbnailImage((int)(image.Width * heightPercentage), (int)(image.Height * heightPercentage), ThumbnailCallback, IntPtr.Zero);
                    }
                }
            }
            return scaledImage;
        }

        /// <summary>
        /// Image.GetThumbnailImage requires an abort delegate; returning false never asks for an
        /// abort.
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }

        #endregion

        #region Overriden methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The height of thumbnailsPanel sets the thumbnail size in AddTumbnail. Its anchoring lets
        /// it widen with the control, which changes how many thumbnails count as shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonLeft = new System.Windows.Forms.Button();
            this.buttonRight = new System.Windows.Forms.Button();
            this.thumbnailsPanel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.thumbnailsPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonLeft
            // 
            this.buttonLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonLeft.Location = new System.Drawing.Point(13, 13);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(25, 125);
            this.buttonLeft.TabIndex = 2;
            this.buttonLeft.Text = "<";
            this.buttonLeft.UseVisualStyleBackColor = true;
            this.buttonLeft.Click += new System.EventHandler(this.ButtonLeftClick);
            // 
            // buttonRight
            // 
            this.buttonRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonRight.Location = new System.Drawing.Point(422, 13);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(25, 125);
            this.buttonRight.TabIndex = 3;
            this.buttonRight.Text = ">";
            this.buttonRight.UseVisualStyleBackColor = true;
            this.buttonRight.Click += new System.EventHandler(this.ButtonRightClick);
            // 
            // thumbnailsPanel
            // 
            this.thumbnailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.thumbnailsPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.thumbnailsPanel.Appearance.Options.UseBackColor = true;
            this.thumbnailsPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.thumbnailsPanel.Location = new System.Drawing.Point(45, 13);
            this.thumbnailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.thumbnailsPanel.Name = "thumbnailsPanel";
            this.thumbnailsPanel.Size = new System.Drawing.Size(371, 125);
            this.thumbnailsPanel.TabIndex = 4;
            // 
            // FilmStrip
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.thumbnailsPanel);
            this.Controls.Add(this.buttonRight);
            this.Controls.Add(this.buttonLeft);
            this.Name = "FilmStrip";
            this.Size = new System.Drawing.Size(465, 150);
            ((System.ComponentModel.ISupportInitialize)(this.thumbnailsPanel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
