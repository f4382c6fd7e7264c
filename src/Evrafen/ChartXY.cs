/*
 * Draws a ulong array, one value per bin, as a filled area over a labelled grid with captions, and
 * adds a hover readout for the bin under the pointer. Chart_Resize derives the plot bounds and
 * caption rectangles from the control size. The paint handler and GetImage both draw grid, data
 * and hover marks in that order from those shared bounds. ToChartX and ToChartY map bins and
 * values to pixels, and GetBin maps a pointer x back to a bin. Callers fill XData through SetData
 * and set the Y range and the X and Y division fields before painting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Evrafen
{
    public partial class ChartXY : UserControl
    {
        /// <summary>
        /// Setting XBins allocates XData, so it has to come before ClearData, which writes into it.
        /// Assigning Parent places the chart inside the given control.
        /// </summary>
        public ChartXY(Control c)
        {
            InitializeComponent();

            XBins = 100;
            ClearData();
            Parent = c;
        }
    
        int _XBins;
        /// <summary>
        /// The bin count is at least 1, and every set replaces XData with a new zeroed array, even
        /// when the count is unchanged, so data has to be loaded after it.
        /// </summary>
        public int XBins
        {
            get { return _XBins; }
            set
            {
                _XBins = Math.Max(1, value);
                XData = new ulong[_XBins];
            }
        }

        public string TopCaption = "";
        public string TopCaption2 = "";

        public string BottomCaption = "";

        public string LeftCaption = "";

        public string RightCaption = "Right Caption";

        /// <summary>
        /// Plot bounds in pixels, written only by Chart_Resize and read by every drawing and
        /// hit-test method.
        /// </summary>
        protected ulong ChartTop;
        protected ulong ChartBottom;
        protected ulong ChartLeft;
        protected ulong ChartRight;
        protected ulong ChartWidth;
        protected ulong ChartHeight;


        public int XStart;
        public int XSpan;

        /// <summary>
        /// XInterval is the value step between X labels, and XDivisions is how many spaces the plot
        /// width is cut into, so XDivisions + 1 labels are drawn. XDivisions must be nonzero, since
        /// DrawXLabels divides by it.
        /// </summary>
        public int XInterval;
        public int XDivisions;

        public ulong[] XData;

        public ulong YDivisions;
        public ulong YMin;
        public ulong YMax;

        RectangleF TopCaptionRect = new RectangleF(0f, 0f, 0f, 0f);
        RectangleF TopCaption2Rect = new RectangleF(0f, 0f, 0f, 0f);
        RectangleF BottomCaptionRect = new RectangleF(0f, 0f, 0f, 0f);
        RectangleF LeftCaptionRect = new RectangleF(0f, 0f, 0f, 0f);
        RectangleF RightCaptionRect = new RectangleF(0f, 0f, 0f, 0f);

        public List<string> LegendX = new List<string>();

        /// <summary>
        /// Writes zero into each bin through SetData, so an override reached from it sees the same
        /// path as normal loading.
        /// </summary>
        public void ClearData()
        {
            for (int i = 0; i < XBins; i++)
            {
                SetData(i,0);
            }
        }
        /// <summary>
        /// The data fill is painted after the grid and covers grid lines under the curve, and the
        /// hover marks come last so they stay on top.
        /// </summary>
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            DrawGrid(g);
            DrawData(g);
            DrawStatLine(g);
        }

        private void DrawGrid(Graphics g)
        {
            StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;

            Font fnt = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Bold, GraphicsUnit.Point);

            fnt = Toolbox.MaxFont(8, 24, BottomCaptionRect.Size, "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX", fnt);

            // The second caption line is drawn four points smaller than the main caption font.
            Font sfnt = new Font(FontFamily.GenericSansSerif, fnt.SizeInPoints - 4.0f, FontStyle.Regular, GraphicsUnit.Point);

            g.DrawLine(Pens.Black, (float)ChartLeft, (float)ChartTop, (float)ChartLeft, (float)ChartBottom);
            g.DrawLine(Pens.Black, (float)ChartLeft, (float)ChartBottom, (float)ChartRight, (float)ChartBottom);

            g.DrawString(TopCaption,fnt , Brushes.Black, TopCaptionRect, textFormat);
            g.DrawString(TopCaption2, sfnt, Brushes.Black, TopCaption2Rect, textFormat);

            //Draw Left Caption
            Draw.BoxRotatedText(g, LeftCaption, 90, fnt, Brushes.Black, LeftCaptionRect);

            g.DrawString(BottomCaption, fnt, Brushes.Black, BottomCaptionRect, textFormat);
            DrawXLabels(g, textFormat);
            DrawYLabels(g, textFormat);
        }

        protected virtual void DrawXLabels(Graphics g, StringFormat textFormat)
        {
            RectangleF r = new RectangleF();
            //Draw Grid and X Labels
            //Get one X division marker between chart limits
            int xVal = 0;
            // With a plot 492 pixels wide and 10 divisions, labels are 49 pixels apart, and each
            // label box is centred on its grid line.
            int xPixelInterval = (int)ChartWidth / XDivisions;
            int xPixelVal = (int)ChartLeft;
            // The label row starts a quarter of the way down the bottom margin and is a quarter of
            // that margin tall.
            r.Y = (int)ChartBottom + (Height - (int)ChartBottom) / 4;
            r.X = xPixelVal - xPixelInterval / 2;
            r.Height = (Height - (int)ChartBottom) / 4;
            r.Width = xPixelInterval;
            Font fnt2 = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Regular, GraphicsUnit.Point);
            fnt2 = Toolbox.MaxFont(8, 24, r.Size, "XXXXXX", fnt2);
            for (int i = 0; i <= XDivisions; i++)
            {
                xVal = XStart + i * XInterval;
                // The position is computed from i on each pass rather than by adding the rounded
                // interval, so it does not drift. For i = 3 with ChartLeft 61, this is 61 +
                // 3*492/10 = 208.
                xPixelVal = (int)ChartLeft + i * (int)ChartWidth / XDivisions;
                r.X = xPixelVal - xPixelInterval / 2;
                g.DrawString(xVal.ToString(), fnt2, Brushes.Black, r, textFormat);
                // Each grid line runs down past the X axis by an eighth of the bottom margin,
                // about 10 pixels when the control is 402 high, as a tick mark.
                g.DrawLine(Pens.Silver, xPixelVal, (int)ChartTop, xPixelVal, (int)ChartBottom + (Height - (int)ChartBottom) / 8);
            }
        }

        /// <summary>
        /// YDivisions counts horizontal lines including the X axis, so 1 or fewer draws nothing.
        /// Labels sit in the right half of the left margin, each box half an interval tall and
        /// centred on its line.
        /// </summary>
        private void DrawYLabels(Graphics g, StringFormat textFormat)
        {
            RectangleF r = new RectangleF();
            //Draw grid and Y labels
            if (YDivisions > 1)
            {
                //Get one Y division interval
                int yPixelInterval = (int)ChartHeight / (int)(YDivisions - 1);
                int yPixelVal = (int)ChartBottom;
                r.Y = yPixelVal - yPixelInterval / 4;
                r.X = (float)(ChartLeft / 2);
                r.Height = yPixelInterval / 2;
                r.Width = (float)(ChartLeft / 2);

                Font fnt3 = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Regular, GraphicsUnit.Point);
                fnt3 = Toolbox.MaxFont(8, 24, r.Size, "XXXXXX", fnt3);

                for (ulong i = 0; i < YDivisions; i++)
                {
                    // With YMin 0, YMax 100 and YDivisions 5, the values are 0, 25, 50, 75 and
                    // 100.
                    ulong yVal = YMin + i * (YMax - YMin) / (YDivisions - 1);
                    String txt = yVal.ToString();
                    // The first step is the X axis itself, so it gets no label or grid line, but
                    // the position still moves up one interval.
                    if (i > 0)
                    {
                        g.DrawString(txt, fnt3, Brushes.Black, r, textFormat);
                        g.DrawLine(Pens.Silver, (int)(ChartLeft - 5), yPixelVal, (int)ChartRight, yPixelVal);
                    }
                    yPixelVal = yPixelVal - yPixelInterval;
                    r.Y = yPixelVal - yPixelInterval / 4;

                }
            }
        }
        /// <summary>
        /// Builds two paths from the same points. gp starts at the bottom-left corner, follows
        /// every bin and closes along the bottom to make the filled area. gpL holds only the
        /// segments between bins and becomes the red outline.
        /// </summary>
        protected virtual void DrawData(Graphics g)
        {
            GraphicsPath gp = new GraphicsPath();
            GraphicsPath gpL = new GraphicsPath();

            gp.ClearMarkers();
            gpL.ClearMarkers();


            /* Plot */
            Point ptLast = new Point((int)ChartLeft, (int)ChartBottom);

            Point pt = new Point();

            for (int c = 0; c < XBins; c++)
            {
                pt.X = ToChartX((ulong)c);
                pt.Y = ToChartY(XData[c]);

                // The segment from the corner to the first bin goes only into the fill path, so no
                // red outline is drawn up the left edge.
                if (c > 0)
                {
                    gp.AddLine(ptLast, pt);
                    gpL.AddLine(ptLast, pt);
                }
                else
                {
                    gp.AddLine(ptLast, pt);
                }

                ptLast = pt;
            }

            // The last bin sits one bin width short of ChartRight, so the fill drops from it to
            // the bottom-right corner before closing.
            pt.X = (int)ChartRight;
            pt.Y = (int)ChartBottom;
            gp.AddLine(ptLast, pt);
            gp.CloseFigure();

            g.FillPath(Brushes.PaleGoldenrod, gp);
            g.DrawPath(Pens.Red, gpL);

        }

        //Convert an x value to a pixel value. ulong width is the bin,or x value
        protected int ToChartX(ulong val)
        {
            // With 100 bins, a plot 492 wide and ChartLeft 61, bin 50 maps to 50*492/100 + 61 =
            // 307. The result is clamped to the plot's left and right edges.
            return Math.Min(Math.Max((int)ChartLeft, (int)val * (int)ChartWidth / XBins + (int)ChartLeft), (int)ChartRight);
        }
        /// <summary>
        /// Scales from zero with unsigned math and measures upward from ChartBottom, at most to
        /// ChartTop, so a value above YMax reaches the top. With YMax 100, YMin 0 and a plot 241
        /// pixels high, a value of 50 lands 50*241/100 = 120 pixels above the bottom. YMax must
        /// differ from YMin or the division fails.
        /// </summary>
        protected int ToChartY(ulong val)
        {
            ulong range = YMax - YMin;
            return (int)Math.Min(Math.Max(ChartTop, ChartBottom - Math.Min(val * ChartHeight / range, ChartHeight)), ChartBottom);
        }

        private int ToDataY(int val)
        {
            return Math.Min(Math.Max((int)ChartLeft, val * (int)ChartWidth / XBins + (int)ChartLeft), (int)ChartRight);
        }

        /// <summary>
        /// Derived classes can override this to label bins differently. Here bin 3 with XStart 85
        /// gives "88 MHz", and XInterval is not applied.
        /// </summary>
        protected virtual string BinText(int bin)
        {
            return (bin + XStart).ToString() + " MHz";
        }

        /// <summary>
        /// Runs only while the pointer is inside the plot. It draws a red cursor line, a dark red
        /// tag below the axis with a notch pointing at the cursor and holding BinText, and a blue
        /// callout showing the bin's value.
        /// </summary>
        private void DrawStatLine(Graphics g)
        {
            RectangleF r = new RectangleF();
            StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;

            if (MouseInChart)
            {
                g.DrawLine(Pens.Red, MousePoint.X, (int)ChartTop, MousePoint.X, (int)ChartBottom);

                GraphicsPath gp = new GraphicsPath();

                // The tag is a fifth of the plot width, centred on the cursor and placed 10 pixels
                // below the axis.
                r.X = MousePoint.X - (int)ChartWidth / 10;
                r.Y = (int)ChartBottom + 10;
                r.Width = (int)ChartWidth / 5;
                r.Height = (Height - (int)ChartBottom) / 4;

                gp.AddLine(r.X, r.Y, MousePoint.X - 10, r.Y);
                gp.AddLine(MousePoint.X - 10, r.Y, MousePoint.X, (int)ChartBottom);
                gp.AddLine(MousePoint.X, (int)ChartBottom, MousePoint.X + 10, r.Y);
                gp.AddLine(MousePoint.X + 10, r.Y, r.Right, r.Y);
                gp.AddLine(r.Right, r.Y, r.Right, r.Bottom);
                gp.AddLine(r.Right, r.Bottom, r.X, r.Bottom);
                gp.AddLine(r.X, r.Bottom, r.X, r.Y);
                g.FillPath(Brushes.DarkRed, gp);

                // GetBin can be used unchecked here: MouseInChart means ChartLeft < X <
                // ChartRight, which keeps the bin between 0 and XBins - 1.
                String txt = BinText(GetBin(MousePoint.X));

                Font fnt2 = new Font(FontFamily.GenericSansSerif, 10.0f, FontStyle.Regular, GraphicsUnit.Point);
                fnt2 = Toolbox.MaxFont(8, 14, r.Size, txt + "  ", fnt2);

                g.DrawString(txt, fnt2, Brushes.White, r, textFormat);


                gp.Reset();

                // The callout goes to the right of the cursor in the left half of the plot and to
                // the left in the right half, so it stays on the side facing the plot's centre.
                if (MousePoint.X < (int)ChartLeft + (int)ChartWidth / 2)
                {
                    r.X = MousePoint.X + 10;
                    // Tracing the heights, r.Bottom + 10 works out to the bin's plotted Y, so the
                    // callout's tail tip lands exactly on the curve.
                    r.Y = ToChartY(XData[GetBin(MousePoint.X)]) - ((int)ChartHeight / 10 - 10);
                    r.Width = (int)ChartWidth / 20 - 10;
                    r.Height = (int)ChartHeight / 10 - 20;

                    gp.AddLine(r.Left, r.Top, r.Right, r.Top);
                    gp.AddLine(r.Right, r.Top, r.Right, r.Bottom);
                    gp.AddLine(r.Right, r.Bottom, r.Left + 10, r.Bottom);
                    gp.AddLine(r.Left + 10, r.Bottom, MousePoint.X, r.Bottom + 10);
                    gp.AddLine(MousePoint.X, r.Bottom + 10, r.Left, r.Bottom - 10);
                    gp.AddLine(r.Left, r.Bottom - 10, r.Left, r.Top);
                }
                else
                {
                    r.X = MousePoint.X - (int)ChartWidth / 20;
                    r.Y = ToChartY(XData[GetBin(MousePoint.X)]) - ((int)ChartHeight / 10 - 10);
                    r.Width = (int)ChartWidth / 20 - 10;
                    r.Height = (int)ChartHeight / 10 - 20;

                    gp.AddLine(r.Left, r.Top, r.Right, r.Top);
                    gp.AddLine(r.Right, r.Top, r.Right, r.Bottom - 10);
                    gp.AddLine(r.Right, r.Bottom - 10, MousePoint.X, r.Bottom + 10);
                    gp.AddLine(MousePoint.X, r.Bottom + 10, r.Right - 10, r.Bottom);
                    gp.AddLine(r.Right - 10, r.Bottom, r.Left, r.Bottom);
                    gp.AddLine(r.Left, r.Bottom, r.Left, r.Top);
                }
                g.FillPath(Brushes.Blue, gp);

                Font fnt1 = new Font(FontFamily.GenericSansSerif, 10.0f, FontStyle.Regular, GraphicsUnit.Point);
                fnt1 = Toolbox.MaxFont(8, 14, r.Size, "XXX", fnt1);

                g.DrawString(XData[GetBin(MousePoint.X)].ToString(), fnt1, Brushes.White, r, textFormat);
            }
        }

        /// <summary>
        /// Reserves margins for captions and labels: the plot takes the middle 60% of the height
        /// and 80% of the width. At 615 by 402 this gives Top 80, Bottom 321, Left 61, Right 553,
        /// so the plot is 492 wide and 241 high.
        /// </summary>
        private void Chart_Resize(object sender, EventArgs e)
        {
            ChartTop = (ulong)(2 * this.Height / 10);
            ChartLeft = (ulong)(this.Width / 10);
            ChartBottom = (ulong)(8 * this.Height / 10);
            ChartRight = (ulong)(9 * this.Width / 10);
            ChartWidth = ChartRight - ChartLeft;
            ChartHeight = ChartBottom - ChartTop;


            TopCaptionRect.X = (float)ChartLeft;
            TopCaptionRect.Y = 0.0f;
            TopCaptionRect.Width = (float)ChartWidth;
            TopCaptionRect.Height = (int)ChartTop / 3;

            TopCaption2Rect.X = (float)ChartLeft;
            TopCaption2Rect.Y = (int)ChartTop / 3;
            TopCaption2Rect.Width = (float)ChartWidth;
            TopCaption2Rect.Height = (int)ChartTop / 3;

            // The left caption box is anchored at the plot's bottom. Its width runs the plot
            // height and its height is half the left margin, to suit text drawn at 90 degrees.
            LeftCaptionRect.X = 0.0f;
            LeftCaptionRect.Y = (float)ChartBottom;
            LeftCaptionRect.Width = Math.Abs((int)ChartHeight);
            LeftCaptionRect.Height = (int)ChartLeft / 2;

            BottomCaptionRect.X = ChartLeft;
            BottomCaptionRect.Y = (Height + (int)ChartBottom) / 2;
            BottomCaptionRect.Width = ChartWidth;
            BottomCaptionRect.Height = (Height - (int)ChartBottom) / 3;

            // The hover marks follow the new plot: a pointer it no longer covers is out of it.
            MouseInChart = InChart(MousePoint);
        }

        private Point MousePoint;
        private bool MouseInChart;
        /// <summary>
        /// Each move stores the point and forces a repaint, so the hover marks follow the pointer.
        /// </summary>
        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            MousePoint = e.Location;
            MouseInChart = InChart(MousePoint);
            this.Invalidate();
        }
        /// <summary>
        /// The comparisons are strict, so a pointer exactly on an edge of the plot counts as
        /// outside.
        /// </summary>
        private bool InChart(Point p)
        {
            if (p.X > (int)ChartLeft && p.X < (int)ChartRight && p.Y > (int)ChartTop && p.Y < (int)ChartBottom)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// bin must be between 0 and XBins - 1, or the array index throws.
        /// </summary>
        public void SetData(int bin, ulong value)
        {
            XData[bin] = value;
        }
        /// <summary>
        /// The result is not clamped. Callers pass only x values already inside the plot.
        /// </summary>
        private int GetBin(int x)
        {
            int bins = this.XBins;
            int width = (int)ChartWidth;
            int pix = x - (int)ChartLeft;

            //Example scenario: Left of graph  is 130 pixels from the left of the window.
            //The graph has 100 bars (from 85 MHz to 185 MHz, for instance) and is 2096 pixels wide
            //If the mouse is at 200 pixels from the left of the window, 
            //  200-130 = 70 pixels from the left of the graph.
            //  70*(100/2096) = 3 bars, so the mouse is hovering over the third bar.
            return pix * bins / width;
        }

        public void NormalizeYRange()
        {
            //This sets the max Y range to a power of 10. This method is crude because it just checks
            //the value of each XData element and uses its magnitude to determine that graph's max range.
            //If a single element is astronomically large, it will make the graph useless,
            //because with the Y range too large, all other values will appear too small to be seen.
            double maxVal = 0;
            foreach (ulong eachBin in XData)
            {
                maxVal = Math.Max(maxVal, eachBin);
            }
            // A maximum of 347 gives ceil(2.54) = 3, so YMax becomes 1000. All zeros give log10 of
            // 0, which is negative infinity, so the power is 0 and the floor of 10 applies. YMin
            // is left as it is.
            double pow = Math.Ceiling(Math.Log10(maxVal));
            YMax = (ulong)Math.Max(10, Math.Pow(10, pow));
        }
        /// <summary>
        /// Renders the same three passes onto a new bitmap the size of the control, including the
        /// hover marks if the pointer is in the plot. The caller owns the returned image.
        /// </summary>
        public Image GetImage()
        {
            Bitmap i = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(i);
            DrawGrid(g);
            DrawData(g);
            DrawStatLine(g);
            g.Dispose();
            return i;
        }
    }
}
