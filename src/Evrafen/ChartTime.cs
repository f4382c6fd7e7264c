using System;
using System.Drawing;
using System.Windows.Forms;

namespace Evrafen
{
    /// <summary>
    /// Bar chart over time: one bar per division, each XInterval minutes long from XStart, with
    /// the LegendX labels spread evenly under the axis. Captions, the y axis, NormalizeYRange and
    /// GetImage are ChartXY's.
    /// </summary>
    public class ChartTime : ChartXY
    {
        public new DateTime XStart;

        public ChartTime(Control c) : base(c)
        {
        }

        /// <summary>
        /// The number of bars. Each set clears the data.
        /// </summary>
        public new int XDivisions
        {
            get { return XBins; }
            set { XBins = value; }
        }

        /// <summary>
        /// A bin outside 0 to XDivisions-1 is ignored.
        /// </summary>
        public void SetData(int bin, long value)
        {
            if (bin >= 0 && bin < XBins)
                base.SetData(bin, (ulong)value);
        }

        protected override void DrawXLabels(Graphics g, StringFormat textFormat)
        {
            int n = LegendX.Count;
            if (n == 0) return;

            // Label i is centred in the i-th of n equal parts of the axis.
            RectangleF r = new RectangleF();
            r.Y = (int)ChartBottom + (Height - (int)ChartBottom) / 4;
            r.Height = (Height - (int)ChartBottom) / 4;
            r.Width = (int)ChartWidth / n;
            Font fnt = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Regular, GraphicsUnit.Point);
            fnt = Toolbox.MaxFont(8, 24, r.Size, "XXXXXX", fnt);
            for (int i = 0; i < n; i++)
            {
                int x = (int)ChartLeft + i * (int)ChartWidth / n;
                r.X = x;
                g.DrawString(LegendX[i], fnt, Brushes.Black, r, textFormat);
                g.DrawLine(Pens.Silver, x, (int)ChartTop, x, (int)ChartBottom + (Height - (int)ChartBottom) / 8);
            }
        }

        protected override void DrawData(Graphics g)
        {
            for (int c = 0; c < XBins; c++)
            {
                int x = ToChartX((ulong)c);
                int y = ToChartY(XData[c]);
                g.FillRectangle(Brushes.PaleGoldenrod, x, y, Math.Max(1, ToChartX((ulong)c + 1) - x), (int)ChartBottom - y);
            }
        }

        /// <summary>
        /// The readout is the time the hovered bar starts.
        /// </summary>
        protected override string BinText(int bin)
        {
            return XStart.AddMinutes((double)bin * XInterval).ToString("g");
        }
    }
}
