/*
 * Shows an image inside a panel with zoom by mouse wheel and panning by left-drag. Zoom is an
 * integer in thousandths, so 1000 draws the image at its own pixel size and 500 at half. In
 * autofit mode the zoom is computed from the panel size, and the panel's Resize event,
 * double-click, assigning a new image and zooming back out to that fit value all return the view
 * to it. Every resize or drag ends in RequestPosition, which keeps the picture pinned so the panel
 * shows no gap. The hosted PictureBox uses SizeMode Zoom, so changing its Size is what rescales
 * the bitmap.
 */
using Quarovan.Standard.Language;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Replaces the PictureBox by adding mouse over capabilities.
    /// The image can be zoomed by the mouse wheel.
    /// </summary>
    public class ZoomablePictureBox : System.Windows.Forms.UserControl
    {
        //Flag for autofit the image to the picture box window
        private bool autoFit = true;
        //Determined zoom for autofit.
        private int autofitZoom = -1;

        //Flag for indicating that the mouse is on the picture box
        private bool cursorOnPicture;
        //Zoom value causes the image to be resized by dividing by 1000 
        private int zoom = 1000;
        /// <summary>
        /// Both cursors are loaded from embedded resources on first use by their properties and
        /// cached here.
        /// </summary>
        private Cursor panCursor;
        private Cursor panMoveCursor;
        /// <summary>
        /// Mouse position in picture coordinates at the last MouseDown; dragging moves the picture
        /// so this point stays under the cursor.
        /// </summary>
        private Point startingPoint;
        private System.ComponentModel.IContainer components;
        private Panel panel;
        private PictureBox picture;

        /// <summary>
        /// Standard constructor. IntializeComponent is the designer depending code
        /// </summary>
        public ZoomablePictureBox()
        { 
            //Initializes all visual controls
            InitializeComponent();
        }

        /// <summary>
        /// Zoom property
        /// </summary>
        public int Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                // Setting exactly the autofit value re-enables autofit, but any other value leaves
                // the flag as it was.
                zoom = value;
                if (zoom == autofitZoom)
                    autoFit = true;
                DrawImage();
            }
        }

        /// <summary>
        /// AutoFit property
        /// </summary>
        public bool AutoFit
        {
            get
            {
                return autoFit;
            }
            set
            {
                autoFit = value;
                DrawAutoFit();
            }
        }

        /// <summary>
        /// Image property
        /// </summary>
        public Image Image
        {
            get
            {
                return picture.Image;
            }
            set
            {
                // The control takes ownership of images: the previous one is disposed before the
                // new one is assigned.
                if (picture.Image != null)
                    picture.Image.Dispose();
                picture.Image = value;
                AutoFit = true;
            }
        }

        /// <summary>
        /// To see wether the image should fill completely,
        /// or will be reduced to fit in completely
        /// </summary>
        public FillZoom FillZoom { get; set; }

        /// <summary>
        /// Load method that loads a file from name
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        public void LoadFile(string fileName)
        {
            if (picture.Image != null)
            {
                picture.Image.Dispose();
                picture.Image = null;
            }
            picture.Load(fileName);
            // A newly loaded file always starts fitted to the panel.
            AutoFit = true;
        }

        private Cursor PanCursor
        {
            get
            {
                if (panCursor == null)
                    panCursor = new Cursor(this.GetType().Assembly.GetManifestResourceStream(@"Quarovan.Standard.Forms.Resources.Pan.cur"));
                return panCursor;
            }
        }
        
        private Cursor PanMoveCursor
        {
            get
            {
                if (panMoveCursor == null)
                    panMoveCursor = new Cursor(this.GetType().Assembly.GetManifestResourceStream(@"Quarovan.Standard.Forms.Resources.PanMove.cur"));
                return panMoveCursor;
            }
        }

        /// <summary>
        /// Does nothing when autofit is off or there is no image.
        /// </summary>
        private void DrawAutoFit()
        {
            if (autoFit && picture.Image != null)
            {
                picture.Size = picture.Parent.ClientSize;
                DetermineAutofitZoom();
                // Writes the field directly, so the Zoom setter's autofit check does not run here.
                zoom = autofitZoom;
                DrawImage();
            }
        }

        private void DetermineAutofitZoom()
        {
            // Example: a 2000x1000 image in a 500x500 panel gives horz 250 and vert 500, so
            // FillArea picks 500 (covers the panel, cropped) and the other mode picks 250 (whole
            // image visible).
            int horzZoom = Convert.ToInt32(((double)picture.Parent.Width / (double)picture.Image.Width) * 1000d);
            int vertZoom = Convert.ToInt32(((double)picture.Parent.Height / (double)picture.Image.Height) * 1000d);
            if (this.FillZoom == FillZoom.FillArea)
                autofitZoom = Math.Max(horzZoom, vertZoom);
            else
                autofitZoom = Math.Min(horzZoom, vertZoom);
        }

        private void SetZoom(int zoom)
        {
            if (picture.Image != null)
            {
                // Keeps the image point under the mouse fixed: e.g. mouse at x=100 over a 400-wide
                // picture at Left 0 is ratio 0.25; after growing to 800 wide, Left becomes 100-200
                // = -100.
                Point mousePosition = panel.PointToClient(Control.MousePosition);
                double relAbsoluteX = (double)(mousePosition.X - picture.Left) / (double)picture.Width;
                double relAbsoluteY = (double)(mousePosition.Y - picture.Top) / (double)picture.Height;
                Zoom = zoom;
                picture.Left = Convert.ToInt32(mousePosition.X - relAbsoluteX * picture.Width);
                picture.Top = Convert.ToInt32(mousePosition.Y - relAbsoluteY * picture.Height);

                SetCursor();
            }
        }

        private void DrawImage()
        {
            if (picture.Image != null)
            {
                try
                {
                    // Integer arithmetic truncates, so 333 x 500/1000 gives a width of 166.
                    Size newSize = new Size(picture.Image.Width*zoom/1000, picture.Image.Height*zoom/1000);
                    picture.Size = newSize;
                    RequestPosition(picture.Left, picture.Top);
                }
                catch
                {
                    Messenger.Show(LocalizationManager.GetTranslatedText(this, "OutOfMemory"), "DINO", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AutoFit = true;
                }
                SetCursor();
            }
        }

        /// <summary>
        /// The pan cursor appears only when zoomed away from the fit value, the only state in which
        /// dragging moves the picture.
        /// </summary>
        private void SetCursor()
        {
            if (zoom == autofitZoom)
                picture.Cursor = System.Windows.Forms.Cursors.Default;
            else
                picture.Cursor = PanCursor;
        }

        private void picture_MouseEnter(object sender, System.EventArgs e)
        {
            // Focus is needed because WinForms delivers MouseWheel to the focused control.
            picture.Focus();
            cursorOnPicture = true;
        }

        private void picture_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cursorOnPicture)
            {
                // Each notch zooms out by 10% but never below the autofit value or 5; e.g. Zoom
                // 1000 gives 900, or 950 if that is the autofit value.
                if (e.Delta < 0)
                    SetZoom(Math.Max(5, Math.Max(autofitZoom, Convert.ToInt32(Math.Round(Zoom * 0.9)))));
                else if (e.Delta > 0 && picture.Image != null)
                {
                    double pictureSize = (double)picture.Width * (double)picture.Height * (double)picture.Image.Width * (double)picture.Image.Height;
                    System.Console.WriteLine(pictureSize);
                    // Blocks further zoom-in once displayed area times source area reaches 1e15; a
                    // 4000x3000 image shown at its own size gives 1.44e14 and may still grow.
                    if (pictureSize < 1000000000000000)
                    {
                        // Factor 1.111111111 roughly undoes a 0.9 step, so 900 rounds back to
                        // 1000.
                        SetZoom(Convert.ToInt32(Math.Round(Zoom * 1.111111111)));
                    }
                }
                // Reaching the fit value switches autofit back on and redraws through DrawAutoFit.
                AutoFit = (zoom == autofitZoom);
            }
        }

        private void picture_MouseDown(object sender, MouseEventArgs e)
        {
            startingPoint = new Point(e.X, e.Y);
        }

        private void picture_MouseUp(object sender, MouseEventArgs e)
        {
            SetCursor();
        }

        private void picture_MouseMove(object sender, MouseEventArgs e)
        {
            if (!AutoFit && e.Button == MouseButtons.Left)
            {
                picture.Cursor = PanMoveCursor;
                int xDifference = startingPoint.X - e.X;
                int yDifference = startingPoint.Y - e.Y;
                int newX = picture.Left - xDifference;
                int newY = picture.Top - yDifference;

                RequestPosition(newX,newY);
            }
        }

        private void RequestPosition(int newX, int newY)
        {
            // Clamps so the right and bottom edges never sit inside the panel and the left and top
            // edges never go past 0. A picture smaller than the panel ends up at 0. Example: panel
            // 500, picture 800, newX -400 becomes -300.
            if (newX + picture.Width < panel.Width)
            {
                newX = panel.Width - picture.Width;
            }
            if (newX > 0)
            {
                newX = 0;
            }

            if (newY + picture.Height < panel.Height)
            {
                newY = panel.Height - picture.Height;
            }

            if (newY > 0)
            {
                newY = 0;
            }

            picture.Left = newX;
            picture.Top = newY;
        }

        private void picture_DoubleClick(object sender, System.EventArgs e)
        {
            AutoFit = true;
        }

        /// <summary>
        /// Re-fits on every panel resize, but only while autofit is on.
        /// </summary>
        private void panel_Resize(object sender, System.EventArgs e)
        {
            DrawAutoFit();
        }

        private void picture_MouseLeave(object sender, System.EventArgs e)
        {
            cursorOnPicture = false;
        }

        /// <summary>
        /// Clean up any resources used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases designer components; the cached cursors and the image are not disposed
            // here.
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing); 
        }

        #region Component Designer generated code
        /// <summary>
        /// The picture is a child of the panel, which fills the control, so picture.Parent in the
        /// sizing code is the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.picture = new System.Windows.Forms.PictureBox();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.picture);
            this.panel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(551, 441);
            this.panel.TabIndex = 2;
            this.panel.Resize += new System.EventHandler(this.panel_Resize);
            // 
            // picture
            // 
            this.picture.Cursor = System.Windows.Forms.Cursors.Default;
            this.picture.Location = new System.Drawing.Point(0, 0);
            this.picture.Margin = new System.Windows.Forms.Padding(0);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(426, 378);
            this.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture.TabIndex = 2;
            this.picture.TabStop = false;
            this.picture.DoubleClick += new System.EventHandler(this.picture_DoubleClick);
            this.picture.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.picture_MouseWheel);
            this.picture.MouseLeave += new System.EventHandler(this.picture_MouseLeave);
            this.picture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picture_MouseDown);
            this.picture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picture_MouseMove);
            this.picture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picture_MouseUp);
            this.picture.MouseEnter += new System.EventHandler(this.picture_MouseEnter);
            // 
            // ZoomablePictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "ZoomablePictureBox";
            this.Size = new System.Drawing.Size(551, 441);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
