/*
 * Static GDI+ helpers that draw an arrow or text rotated about a point. Each one restores the
 * Graphics transform afterwards by undoing the rotation and the translation in reverse order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Evrafen
{
	internal static class Draw
	{
		public const byte UP =	1;
		public const byte DOWN = 2;
		public const byte LEFT = 3;
		public const byte RIGHT = 4;

		public static void Arrow(Graphics g, short deg, Point ctr, int len, Color c)
		{
			Pen pen = new Pen(c, 3);
			float len0 = len;

			g.TranslateTransform(ctr.X, ctr.Y);
			// The angle is negated so that a positive deg turns counterclockwise on screen, where
			// y grows downward. For example, a deg of 90 points the arrow straight up.
			g.RotateTransform(-deg);

			//color fill
			SolidBrush sb;
			sb = new SolidBrush(c);
			GraphicsPath gp = new GraphicsPath();
			// The triangular head runs from x = len to len + 20 and is 20 pixels wide, with the
			// gray ellipse drawn at its back edge.
			gp.AddLine(len0, -10, len0 + 20, 0);
			gp.AddLine(len0, 10, len0 + 20, 0);
			gp.AddLine(len0, 10, len0, -10);
			g.FillPath(sb, gp);

			//draw the base
			g.FillEllipse(Brushes.Gray, len0 - 3, -10, 6, 20);
			g.DrawEllipse(pen, len0 - 3, -10, 6, 20);

			//the pole
			g.DrawLine(pen,0,0,len0,0);
		
			g.RotateTransform(deg);
			g.TranslateTransform(-ctr.X, -ctr.Y);
			gp.Dispose();
			sb.Dispose();
			pen.Dispose();
		}

		public static void RotatedText(Graphics g, String s, int angle, Font f, Brush b, float x, float y)
		{
			g.TranslateTransform(x, y);
			g.RotateTransform(-angle);
			g.DrawString(s, f, b, 0, 0);
			g.RotateTransform(angle);
			g.TranslateTransform(-x, -y);
		}

		public static void BoxRotatedText(Graphics g, String s, int angle, Font f, Brush b, RectangleF r)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.TranslateTransform(r.X, r.Y);
			g.RotateTransform(-angle);
			// The text is centered in a box the size of r, and the pivot is the box's top-left
			// corner, not its center.
			g.DrawString(s, f, b, new RectangleF(0, 0, r.Width, r.Height), sf);
			g.RotateTransform(angle);
			g.TranslateTransform(-r.X, -r.Y);
			sf.Dispose();
		}
	}
}
