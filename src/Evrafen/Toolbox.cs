using System.Drawing;

namespace Evrafen
{
	internal static class Toolbox
	{
		/// <summary>
		/// Returns font's family and style at the largest whole point size from min to max at
		/// which sample fits size, or at min when none does.
		/// </summary>
		public static Font MaxFont(float min, float max, SizeF size, string sample, Font font)
		{
			using(Bitmap b = new Bitmap(1, 1))
			using(Graphics g = Graphics.FromImage(b))
			{
				for(float pt = max; pt > min; pt--)
				{
					Font f = new Font(font.FontFamily, pt, font.Style, GraphicsUnit.Point);
					SizeF s = g.MeasureString(sample, f);
					if(s.Width <= size.Width && s.Height <= size.Height)
						return f;
					f.Dispose();
				}
			}
			return new Font(font.FontFamily, min, font.Style, GraphicsUnit.Point);
		}
	}
}
