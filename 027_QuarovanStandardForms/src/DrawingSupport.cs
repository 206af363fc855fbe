using System;
using System.Drawing;
using Quarovan.Mathematics;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard.Forms
{
	/// <summary>
	/// Most drawing methods use the shared static graphics, pen, brush and font, so SetIEPDraw3D
	/// must run before them and calls from several threads or canvases interfere.
	/// </summary>
	public static class DrawingSupport
	{
		public static Color SelectorInsideColor = Color.Yellow;
		public static Color SelectorOutsideColor = Color.Black;

		private static Pen pen = new Pen(Color.Black, 1.0f);
		private static Font font = new Font(FontFamily.GenericSerif, 8.0f);
		private static Graphics graphics = null;
		private static Brush brush = null;

		public static Color GetDarkerColor(this Color color)
		{
			// Scales each channel by 0.8 and keeps alpha, for example R 200 becomes 160.
			return Color.FromArgb(color.A, Convert.ToInt32(color.R * 0.8), Convert.ToInt32(color.G * 0.8), Convert.ToInt32(color.B * 0.8));
		}

		/// <summary>
		/// Gets a lighter color.
		/// </summary>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		public static Color GetLighterColor(this Color color)
		{
			// Moves each channel 20% of the way toward 255, for example R 100 becomes 255 - 124 =
			// 131.
			return Color.FromArgb(color.A, 255 - Convert.ToInt32((255 - color.R) * 0.8), 255 - Convert.ToInt32((255 - color.G) * 0.8), 255 - Convert.ToInt32((255 - color.B) * 0.8));
		}

		/// <summary>
		/// Gets the opposite color.
		/// </summary>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		public static Color GetOppositeColor(Color color)
		{
			return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
		}

		/// <summary>
		/// Gets the color.
		/// </summary>
		/// <param name="fraction"></param>
		/// <param name="colors">The colors.</param>
		/// <returns></returns>
		public static Color GetColor(double fraction, params Color[] colors)
		{
			// A fraction of exactly 1 would index past the last colour pair, so the last colour is
			// returned directly.
			if (Math.Abs(fraction - 1) < double.Epsilon)
			{
				return colors[colors.Length - 1];
			}
			// The fraction must be in [0, 1) and at least two colours are required, otherwise the
			// indexing throws. Example: with 3 colours and 0.75, 1.5 gives index 1 and a half-way
			// blend between colours 1 and 2.
			int firstDiscretColorIndex = Convert.ToInt32(Math.Floor(fraction * (colors.Length - 1)));
			Color firstColor = colors[firstDiscretColorIndex];
			Color secondColor = colors[firstDiscretColorIndex + 1];
			double interpolationFraction = (fraction * (colors.Length - 1)) - firstDiscretColorIndex;
			return Color.FromArgb(Convert.ToInt32(((1 - interpolationFraction) * firstColor.A) + (interpolationFraction * secondColor.A)),
				Convert.ToInt32(((1 - interpolationFraction) * firstColor.R) + (interpolationFraction * secondColor.R)),
				Convert.ToInt32(((1 - interpolationFraction) * firstColor.G) + (interpolationFraction * secondColor.G)),
				Convert.ToInt32(((1 - interpolationFraction) * firstColor.B) + (interpolationFraction * secondColor.B)));
		}
		

		/// <summary>
		/// Draw a label at a known point
		/// </summary>
		/// <param name="aGraphics">The graphics used for drawing.</param>
		/// <param name="dataPoint">The data point.</param>
		/// <param name="labelPoint">The screen point where to show the label.</param>
		/// <param name="text">The text to display.</param>
		/// <param name="textBrush">Brush to paint the text with.</param>
		/// <param name="backgroundBrush">Brush to paint the background with.</param>
		/// <param name="borderBrush">Brush to paint borders with.</param>
		public static void DrawLabelAtPoint(GraphicsInfo aGraphics, Point dataPoint, Point labelPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush)
		{
			Font font = CreateLabelFont();
			DrawLabelAtPoint(aGraphics, dataPoint, labelPoint, text, textBrush, backgroundBrush, borderBrush, ContentAlignment.MiddleCenter, font);
		}

		/// <summary>
		/// Draw a label at a known point
		/// </summary>
		/// <param name="aGraphics">The graphics used for drawing</param>
		/// <param name="labelPoint">The screen point where to show the label.</param>
		/// <param name="text">The text to display.</param>
		/// <param name="textBrush">Brush to paint the text with.</param>
		/// <param name="backgroundBrush">Brush to paint the background with.</param>
		/// <param name="borderBrush">Brush to paint borders with.</param>
		public static void DrawLabelAtPoint(GraphicsInfo aGraphics, Point labelPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush)
		{
			DrawLabelAtPoint(aGraphics, labelPoint, text, textBrush, backgroundBrush, borderBrush, ContentAlignment.MiddleCenter);
		}

		/// <summary>
		/// Draw a label a given point
		/// </summary>
		/// <param name="aGraphics">The graphics used for drawing.</param>
		/// <param name="labelPoint">The label point.</param>
		/// <param name="text">The text.</param>
		/// <param name="textBrush">The text brush.</param>
		/// <param name="backgroundBrush">The background brush.</param>
		/// <param name="borderBrush">The border brush.</param>
		/// <param name="alignment">The alignment.</param>
		/// <param name="fontSize">Size of the font use in the label.</param>
		public static void DrawLabelAtPoint(GraphicsInfo aGraphics, Point labelPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush, ContentAlignment alignment, float fontSize)
		{
			Font font = CreateLabelFont(fontSize);
			DrawLabelAtPoint(aGraphics, new Point(), labelPoint, text, textBrush, backgroundBrush, borderBrush, alignment, font);
		}

		/// <summary>
		/// Draw a label a given point
		/// </summary>
		/// <param name="aGraphics">The graphics used for drawing.</param>
		/// <param name="labelPoint">The label point.</param>
		/// <param name="text">The text.</param>
		/// <param name="textBrush">The text brush.</param>
		/// <param name="backgroundBrush">The background brush.</param>
		/// <param name="borderBrush">The border brush.</param>
		/// <param name="alignment">The alignment.</param>
		public static void DrawLabelAtPoint(GraphicsInfo aGraphics, Point labelPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush, ContentAlignment alignment)
		{
			Font font = CreateLabelFont();
			DrawLabelAtPoint(aGraphics, new Point(), labelPoint, text, textBrush, backgroundBrush, borderBrush, alignment, font);
		}

		/// <summary>
		/// Draws the label at the point indicated.
		/// </summary>
		/// <param name="aGraphics">The graphics used for drawing.</param>
		/// <param name="dataPoint">The data point.</param>
		/// <param name="labelPoint">The label point.</param>
		/// <param name="text">The text.</param>
		/// <param name="textBrush">The text brush.</param>
		/// <param name="backgroundBrush">The background brush.</param>
		/// <param name="borderBrush">The border brush.</param>
		/// <param name="alignment">The alignment.</param>
		/// <param name="aFont">A font.</param>
		private static void DrawLabelAtPoint(GraphicsInfo aGraphics, Point dataPoint, Point labelPoint, string text, Brush textBrush, Brush backgroundBrush, Brush borderBrush, ContentAlignment alignment, Font aFont)
		{
			//Check if the datapoint is on the screen
			bool drawLine = (dataPoint.X != 0 || dataPoint.Y != 0);
			// A dataPoint of (0,0) means there is no data point, so no leader line is drawn and
			// only the label point is checked against the canvas.
			if (drawLine)
			{
				if (dataPoint.X < 0 || dataPoint.X > aGraphics.Width ||
					dataPoint.Y < 0 || dataPoint.Y > aGraphics.Height)
				{
					return;//Data point not on screen, so no label
				}
			}
			else //Check if there is a label point
			{
				if (labelPoint.X < 0 || labelPoint.X > aGraphics.Width ||
					labelPoint.Y < 0 || labelPoint.Y > aGraphics.Height)
				{
					return;
				}
			}

			// The measured size is rounded to whole pixels; the 4 added later gives 2 pixels of
			// padding on each side.
			SizeF sizeF = aGraphics.Graphics.MeasureString(text, aFont);
			Size labelSize = new Size(Convert.ToInt32(sizeF.Width), Convert.ToInt32(sizeF.Height));


			//Assign x and y value
			int x=0, y=0;


			switch (alignment)//Note that the point on the canvas corresponds the the middle of the label
			{
				case ContentAlignment.BottomLeft://256
				case ContentAlignment.MiddleLeft://16
				case ContentAlignment.TopLeft://1
					x = labelPoint.X;
					break;
				case ContentAlignment.BottomRight://1024
				case ContentAlignment.MiddleRight://64
				case ContentAlignment.TopRight://4
					x = labelPoint.X - labelSize.Width - 4;
					break;
				case ContentAlignment.BottomCenter://512
				case ContentAlignment.MiddleCenter://32
				case ContentAlignment.TopCenter://2
					x = labelPoint.X - labelSize.Width / 2 - 2;
					break;
			}

			switch (alignment)//Note that the point on the canvas corresponds the the middle of the label
			{
				case ContentAlignment.TopLeft://1
				case ContentAlignment.TopCenter://2
				case ContentAlignment.TopRight://4
					y = labelPoint.Y;
					break;
				case ContentAlignment.MiddleLeft://16
				case ContentAlignment.MiddleCenter://32
				case ContentAlignment.MiddleRight://64
					y = labelPoint.Y - labelSize.Height / 2 - 2;
					break;
				case ContentAlignment.BottomLeft://256
				case ContentAlignment.BottomCenter://512
				case ContentAlignment.BottomRight://1024
					y = labelPoint.Y - labelSize.Height - 4;
					break;
			}

			int width = labelSize.Width + 4;
			int height = labelSize.Height + 4;

			//Now find the correct x and y for a rectangle inside the screen
			x = Math.Max(x, 5);//Left border of the screen
			// The label is held 5 pixels inside the canvas. The right and bottom limits are
			// applied last, so they win on a canvas too small for the label.
			x = Math.Min(x, aGraphics.Width - 5 - width);//Right border of the screen

			y = Math.Max(y, 5);//Top border of the screen
			y = Math.Min(y, aGraphics.Height - 5 - height);//Bottom border of the screen

			//Now check the mouse position
			Point mousePosition = aGraphics.MousePosition;
			// If the mouse is within 20 pixels of the label box, the label moves 20 pixels below
			// the mouse or, when there is room above, above it. This step is not clamped to the
			// canvas again.
			if (mousePosition.X > (x - 20) && mousePosition.X < (x + width + 20) &&
				mousePosition.Y > (y - 20) && mousePosition.Y < (y + height + 20))
			{
				//Mouse is too close to the resulting rectangle, so move to other side of mouse
				if (mousePosition.Y <= (y + height / 2) || (mousePosition.Y - 20 - height) < 5)
				{
					y = mousePosition.Y + 20;
				}
				else
				{
					y = mousePosition.Y - 20 - height;
				}
			}

			if (drawLine)//Draw a Pen from dataPoint to the center of the label
			{
				// The line runs to the centre of the box and is drawn before the box, so the
				// filled box covers its inner end.
				aGraphics.Graphics.DrawLine(new Pen(borderBrush, 1.0f), dataPoint, new Point(x + width / 2, y + height / 2));
			}

			//Now draw the rectangle around the label
			Rectangle rectangle = new Rectangle(x, y, width, height);
			Pen borderPen = new Pen(borderBrush, 1.0f);

			aGraphics.Graphics.FillRectangle(backgroundBrush, rectangle);
			aGraphics.Graphics.DrawRectangle(borderPen, rectangle);
			aGraphics.Graphics.DrawString(text, aFont, textBrush, new PointF(Convert.ToSingle(x) + 2.0f, Convert.ToSingle(y) + 2.0f));

		}

		private static PointF GetPoint(double x, double z)
		{
			return new PointF(Convert.ToSingle(x), Convert.ToSingle(z));
		}


		public static double GetStandardSize(object aDraw3DInterface, double x, double y, double z)
		{
			// The same size is returned whatever the arguments are.
			return 8.0f;
		}

		public static void SetIEPDraw3D(this Graphics aDraw3D)
		{
			graphics = aDraw3D;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		}

		public static void Arrow_Symbol3D(double dX, double dY, double dZ, double dNX, double dNY, double dNZ,
			double dSize, double dArrowSize, Int16 nPoint, Int16 nStyle)
		{
			List<PointF> points = new List<PointF>();
			// The three points form a triangle on the x-z plane: its base is at dX with
			// half-height 0.5*dNZ above and below, and its tip is dSize further along x.
			points.Add(GetPoint(dX, dZ + 0.5 * dNZ));
			points.Add(GetPoint(dX + dSize, dZ));
			points.Add(GetPoint(dX, dZ - 0.5 * dNZ));
			graphics.FillPolygon(brush, points.ToArray());
			graphics.DrawPolygon(pen, points.ToArray());
		}


		/// <summary>
		/// Sets the brush used to fill shapes with the given color.
		/// </summary>
		/// <param name="color">The color used for drawing</param>
		public static void Brush3D(Color color)
		{
			brush = new SolidBrush(color);
		}

		public static void CirclePolygon3D(double x, double z, double radius)
		{
			CirclePolygon3D(x, 0, z, 0, 0, 0, radius);
		}

		public static void CirclePolygon3D(double dX, double dY, double dZ, double dNX, double dNY, double dNZ, double dRadius)
		{
			// dRadius is used as the full width of the square, so the shape is dRadius wide rather
			// than twice that, with a minimum size of 1 pixel.
			int x = Convert.ToInt32(dX - dRadius * 0.5);
			int y = Convert.ToInt32(dZ - dRadius * 0.5);
			int width = Convert.ToInt32(Math.Max(1, dRadius));
			int height = Convert.ToInt32(Math.Max(1, dRadius));
			Rectangle rect = new Rectangle(x, y, width, height);
			graphics.DrawRectangle(pen, rect);
		}

		public static void Circle3D(Point3D center, double radius)
		{
			Circle3D(center.X, center.Y, center.Z, radius);
		}

		public static void Circle3D(double centerX, double centerY, double centerZ, double radius)
		{
			double x = centerX - radius;
			double z = centerZ - radius;
			// Here radius is a true radius, so the ellipse is 2*radius wide and centred on the
			// given x and z.
			float diameter = Convert.ToSingle(2 * radius);
			graphics.FillEllipse(brush, Convert.ToSingle(x), Convert.ToSingle(z), diameter, diameter);

		}

		public static void ColorMaterial3D(Color color)
		{
			brush = new SolidBrush(color);
		}

		public static void ConvexPolygon3D(IEnumerable<Point3D> EPVertex3d, object normal)
		{
			DrawingSupport.ConvexPolygon3D(EPVertex3d);
		}

		public static void ConvexPolygon3D(IEnumerable<Point> points)
		{
			var pointArray = points.ToArray();
			graphics.FillPolygon(brush, pointArray);
			graphics.DrawPolygon(pen, pointArray);
		}

		public static void ConvexPolygon3D(Point[] points)
		{
			graphics.FillPolygon(brush, points);
			graphics.DrawPolygon(pen, points);
		}

		public static void ConvexPolygon3D(IEnumerable<Point3D> EPVertex3d)
		{
			var points = ConvertToPoints(EPVertex3d);
			graphics.FillPolygon(brush, points);
			graphics.DrawPolygon(pen, points);
		}

		public static void Rectangle3D(Point3D topLeft, Point3D bottomRight)
		{
			Point pointTopLeft = ToPoint(topLeft);
			Point pointBottomRight = ToPoint(bottomRight);

			float width = pointBottomRight.X - pointTopLeft.X;
			float height = pointBottomRight.Y - pointTopLeft.Y;
			graphics.FillRectangle(brush, pointTopLeft.X, pointTopLeft.Y, width, height);
			graphics.DrawRectangle(pen, pointTopLeft.X, pointTopLeft.Y, width, height);
		}


		public static void Rectangle3D(Rectangle rectangle)
		{
			graphics.FillRectangle(brush, rectangle);
			graphics.DrawRectangle(pen, rectangle);
		}

		public static Point[] ConvertToPoints(IEnumerable<Point3D> points)
		{
			return points.Select(ToPoint).ToArray();
		}

		public static Point ToPoint(Point3D point)
		{
			// The screen projection uses X and Z; Y is dropped.
			return new Point(Convert.ToInt32(point.X), Convert.ToInt32(point.Z));
		}

		public static Point ToPoint(Point2D point)
		{
			return new Point(Convert.ToInt32(point.X), Convert.ToInt32(point.Y));
		}

		public static Point[] ConvertToPoints(IEnumerable<Point2D> points)
		{
			return points.Select(ToPoint).ToArray();
		}

		public static void Cross_Symbol3D(double dX, double dZ, double dSize)
		{
			graphics.DrawLine(pen, GetPoint(dX - 0.5 * dSize, dZ), GetPoint(dX + 0.5 * dSize, dZ));
			graphics.DrawLine(pen, GetPoint(dX, dZ - 0.5 * dSize), GetPoint(dX, dZ + 0.5 * dSize));
		}

		public static void Font3D(string faceName, Int16 nCharSet, Int32 bBold, Int32 bItalic = 0, Int32 bUnderline = 0, Int32 bStrikeOut = 0)
		{
			FontStyle fontStyle = 0;
			if (bBold == 1)
			{
				fontStyle |= FontStyle.Bold;
			}
			if (bItalic == 1)
			{
				fontStyle |= FontStyle.Italic;
			}
			if (bUnderline == 1)
			{
				fontStyle |= FontStyle.Underline;
			}
			if (bStrikeOut == 1)
			{
				fontStyle |= FontStyle.Strikeout;
			}
			font = new Font(new FontFamily(faceName), 8.0f, fontStyle);
		}

		public static void Line_Symbol3D(double dXs, double dZs, double dXe, double dZe)
		{
			Line3D(dXs, dZs, dXe, dZe);
		}

		public static void Line3D(PointF beginPoint, PointF endPoint)
		{
			Line3D(beginPoint.X, beginPoint.Y, endPoint.X, endPoint.Y);
		}

		public static void Line3D(Point3D beginPoint, Point3D endPoint)
		{
			Line3D(beginPoint.X, beginPoint.Y, beginPoint.Z, endPoint.X, endPoint.Y, endPoint.Z);
		}

		public static void Line3D(double xs, double ys, double zs, double xe, double ye, double ze)
		{
			Line3D(xs, zs, xe, ze);
		}

		public static void Line3D(double xs, double ys, double xe, double ye)
		{
			graphics.DrawLine(pen, GetPoint(xs, ys), GetPoint(xe, ye));
		}

		public static void LineLoop3D(object eP_3DVertexes)
		{
			// The argument must be a List of Point3D, otherwise the cast throws.
			DrawingSupport.ConvexPolygon3D(DrawingSupport.ConvertToPoints((List<Point3D>)eP_3DVertexes));
			return ;
		}

		public static void Material3D(Brush aBrush)
		{
			if (brush != null)
			{
				// The previous brush is disposed before the copy is made, so passing the current
				// brush itself would copy a disposed brush.
				brush.Dispose();
			}
			//Create a copy of the brush
			if (aBrush is SolidBrush)
			{
				brush = new SolidBrush(((SolidBrush)aBrush).Color);
				return;
			}
			// A brush that is neither solid nor hatch is copied with Clone.
			if (aBrush is System.Drawing.Drawing2D.HatchBrush)
			{
				System.Drawing.Drawing2D.HatchBrush hatchBrush = (System.Drawing.Drawing2D.HatchBrush)aBrush;
				brush = new System.Drawing.Drawing2D.HatchBrush(hatchBrush.HatchStyle, hatchBrush.ForegroundColor, hatchBrush.BackgroundColor);
			}
			else if (aBrush != null)
			{
				brush = (Brush)aBrush.Clone();
			}
		}

		public static void Pen3D(System.Drawing.Drawing2D.DashStyle dashStyle, int width, Color color)
		{
			if (pen != null)
			{
				pen.Dispose();
			}
			pen = new Pen(color, Convert.ToSingle(width));
			pen.DashStyle = dashStyle;
		}

		public static void Text3D(string text, double dX, double dZ)
		{
			Text3D(graphics, text, dX, dZ);
		}

		public static void Text3D(Graphics graph, string text, double dX, double dZ)
		{
			// The text is painted with the current pen colour through pen.Brush, not with the
			// shared brush.
			graph.DrawString(text, font, pen.Brush, new PointF(Convert.ToSingle(dX), Convert.ToSingle(dZ)));
		}

		#region Soltarix Specific

		public static void CreateConvexPolygonBox(List<Point3D> points3D)
		{
			Point[] points = ConvertToPoints(points3D);
			graphics.FillPolygon(brush, points);
			graphics.DrawPolygon(pen, points);
		}

		public static void CreateConvexPolygonBox(List<Point2D> points2D)
		{
			Point[] points = ConvertToPoints(points2D);
			try
			{
				graphics.FillPolygon(brush, points);
				graphics.DrawPolygon(pen, points);
			}
			catch (Exception e)
			{

				// Drawing errors are logged rather than thrown, so one bad polygon does not stop
				// the rest of the drawing.
				LogManager.Add(new LogMessage(LogMessageType.Error, null, "CreateConvexPolygonBox: " + e.Message));
			}
		}

		public static void CreateConvexPolygonBox(List<Point> points)
		{
			try
			{
				graphics.FillPolygon(brush, points.ToArray());
				graphics.DrawPolygon(pen, points.ToArray());
			}
			catch (Exception e)
			{

				LogManager.Add(new LogMessage(LogMessageType.Error, null, "CreateConvexPolygonBox: " + e.Message));
			}
		}

		public static object GetCurrentDraw3DInterface()
		{
			return graphics;
		}

		public static void DrawLegend(Graphics aGraphics, int width, int height, List<LegendItem> legendItems)
		{
			Pen blackPen = new Pen(Color.Black);
			Brush blackBrush = new SolidBrush(Color.Black);
			Font font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);

			//Determine the width
			int maxWidth = 0;
			foreach (LegendItem item in legendItems)
			{
				maxWidth = Math.Max(maxWidth, GetTextWidth(item.Text, aGraphics, font));
			}
			int top = 10;
			int right = width - 10;
			// The layout puts the legend 10 pixels from the top and right edges: a 12-pixel
			// swatch, then 3 pixels of spacing, then the widest text. The height parameter is not
			// used.
			int left = right - maxWidth - 10 - 3;

			int x = left - 3;
			int y = top - 3;
			int w = 13 + maxWidth + 3;
			// Each row takes 16 pixels plus a 3-pixel gap, the same step the loop adds to top.
			int h = legendItems.Count * (16 + 3);

			Rectangle anchor = new Rectangle(x, y, w, h);

			// Alpha 192 makes the background mostly opaque white.
			Brush backgroundBrush = new SolidBrush(Color.FromArgb(128 + 64, Color.White));
			aGraphics.FillRectangle(backgroundBrush, anchor);
			aGraphics.DrawRectangle(blackPen, anchor);

			for (int i = 0; i < legendItems.Count; i++)
			{
				Brush itemBrush = new SolidBrush(legendItems[i].Color);
				aGraphics.FillRectangle(itemBrush, left, top, 12, 12);
				aGraphics.DrawRectangle(blackPen, left, top, 12, 12);
				aGraphics.DrawString(legendItems[i].Text, font, blackBrush, Convert.ToSingle(left + 10 + 3), Convert.ToSingle(top));
				top += 16 + 3;
			}
		}

		public static int GetTextWidth(string text, Graphics aGraphics, Font aFont)
		{
			return Convert.ToInt32(aGraphics.MeasureString(text, aFont).Width);
		}

		public static int GetLabelTextWidth(string text, Graphics aGraphics)
		{
			Font font = CreateLabelFont();
			return GetTextWidth(text, aGraphics, font);
		}

		public static int GetLabelTextHeigt(string text, Graphics aGraphics)
		{
			Font font = CreateLabelFont();
			return Convert.ToInt32(aGraphics.MeasureString(text, font).Height);
		}

		/// <summary>
		/// Draws a filled circle
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="radiusOutside">The outside radius.</param>
		/// <param name="radiusInside">The inside radius.</param>
		public static void DrawPointSelector(Graphics graph, double x, double y, int radiusOutside, int radiusInside)
		{
			DrawPointSelector(graph, x, y, radiusOutside, radiusInside, SelectorOutsideColor, SelectorInsideColor);
		}

		/// <summary>
		/// Draws a filled circle
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="radiusOutside">The outside radius.</param>
		/// <param name="radiusInside">The inside radius.</param>
		/// <param name="colorOutside">The outside color.</param>
		/// <param name="colorInside">The inside color.</param>
		public static void DrawPointSelector(Graphics graph, double x, double y, int radiusOutside, int radiusInside, Color colorOutside, Color colorInside)
		{
			//Draw the boundary
			Rectangle rectangle = new Rectangle(Convert.ToInt32(x - radiusOutside / 2.0), Convert.ToInt32(y - radiusOutside / 2.0), radiusOutside, radiusOutside);
			graph.FillEllipse(new SolidBrush(colorOutside), rectangle);
			//Draw the inside
			rectangle = new Rectangle(Convert.ToInt32(x - radiusInside / 2.0), Convert.ToInt32(y - radiusInside / 2.0), radiusInside, radiusInside);
			graph.FillEllipse(new SolidBrush(colorInside), rectangle);
		}

		public static List<Point2D> DrawSelector(GraphicsInfo info, Point2D point2D, int width, int height)
		{
			Point3D p0 = new Point3D(point2D.X - width, 0, point2D.Y - height);
			Point3D p1 = new Point3D(point2D.X + width, 0, point2D.Y - height);
			Point3D p2 = new Point3D(point2D.X - width, 0, point2D.Y + height);
			Point3D p3 = new Point3D(point2D.X + width, 0, point2D.Y + height);

			// The points are ordered p0, p1, p3, p2 so that the polygon goes round the box instead
			// of crossing itself. The returned corners keep the same order.
			CreateConvexPolygonBox(new List<Point3D> { p0, p1, p3, p2 });
			return new List<Point2D>() { p0.GetPointXZ(), p1.GetPointXZ(), p3.GetPointXZ(), p2.GetPointXZ() };
		}

		public static Point3D GetScaled3DPoint(IProjection projection, Point3D aOrginalPoint)
		{
			Point screenPosition = projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
			return new Point3D(screenPosition.X, 0, screenPosition.Y);
		}

		private static Font CreateLabelFont(float fontSize = 8.0f)
		{
			return new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);
		}
		#endregion
	}
}
