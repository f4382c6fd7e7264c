/*
 * Exercises the Evrafen library pieces NorriLix uses: Settings values read back after being
 * written, ChartTime's bin bounds, y scaling and pixel output, and the Register form's code entry
 * boxes. The chart test renders through GetImage, reads pixels back, and drives hover through a
 * reflected OnMouseMove call.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Evrafen;
using Evrafen.Security;
using Xunit;

namespace NorriLix.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void SettingsKeepEveryValueInTheRegistry()
        {
            Settings.Sound = false;
            Settings.Band = 2;
            Settings.AutoThreshold = false;
            Settings.ManualThreshold = 150;
            Settings.OutputMode = 1;
            Settings.DropThreshold = 30;
            Settings.IpAddress = "127.0.0.9";
            Settings.Port = 10009;
            Settings.SensorCount = 3;

            Assert.False(Settings.Sound);
            Assert.Equal(2, Settings.Band);
            Assert.False(Settings.AutoThreshold);
            Assert.Equal(150, Settings.ManualThreshold);
            Assert.Equal(1, Settings.OutputMode);
            Assert.Equal(30, Settings.DropThreshold);
            Assert.Equal("127.0.0.9", Settings.IpAddress);
            Assert.Equal(10009, Settings.Port);
            Assert.Equal(3, Settings.SensorCount);
            Settings.IpAddress = "127.0.0.1";
        }

        [Fact]
        public void ChartTimeIgnoresBinsOutsideItsDivisionsScalesToAPowerOfTenAndDrawsWithinItsPlotAndControl()
        {
            ChartTime c = new ChartTime(new Panel());
            c.XDivisions = 288;
            // With every bin zero, YMax still comes out as 10.
            c.NormalizeYRange();
            Assert.Equal(10ul, c.YMax);

            // Bins -1 and 288 fall outside 0 to 287 and are dropped, so the sum is 347 + 2 = 349.
            c.SetData(-1, 5);
            c.SetData(288, 5);
            c.SetData(0, 347);
            c.SetData(287, 2);
            Assert.Equal(288, c.XData.Length);
            Assert.Equal(349ul, (ulong)c.XData.Sum(v => (long)v));
            // The largest value, 347, is scaled up to the next power of ten, 1000.
            c.NormalizeYRange();
            Assert.Equal(1000ul, c.YMax);

            // Bar 2 of 6 fills its sixth of the plot from the axis up to 5 of 10. The chart sits
            // below its parent's top, and its labels under the axis still fall inside it.
            c.Top = 200;
            c.Size = new Size(615, 402);
            // Setting the divisions clears the data, so only bar 2 holds a value here.
            c.XDivisions = 6;
            c.SetData(2, 5);
            c.NormalizeYRange();
            c.LegendX.AddRange(new[] { "00:00", "12:00" });
            using (Bitmap b = (Bitmap)c.GetImage())
            {
                // A pixel low in bar 2 is filled; one higher in the same column and one further
                // left are not.
                Assert.Equal(Color.PaleGoldenrod.ToArgb(), b.GetPixel(260, 300).ToArgb());
                Assert.NotEqual(Color.PaleGoldenrod.ToArgb(), b.GetPixel(260, 150).ToArgb());
                Assert.NotEqual(Color.PaleGoldenrod.ToArgb(), b.GetPixel(100, 300).ToArgb());
                // Only the black label text is dark enough to give a red channel under 100 in the
                // band below the plot.
                Assert.True(Enumerable.Range(330, 72).Any(y => Enumerable.Range(61, 492).Any(x => b.GetPixel(x, y).A > 0 && b.GetPixel(x, y).R < 100)));
            }

            // A value above YMax fills its bar up to the top of the plot.
            c.SetData(4, 50);
            using (Bitmap b = (Bitmap)c.GetImage())
                Assert.Equal(Color.PaleGoldenrod.ToArgb(), b.GetPixel(430, 90).ToArgb());

            // The hover marks follow a resize: a pointer over the right of the plot is outside a
            // narrower one, and a plot too small for the value bubble keeps it near the pointer.
            MouseMove(c, 500, 200);
            c.Size = new Size(200, 300);
            // Renders once at the new size between the two pointer moves.
            c.GetImage().Dispose();
            MouseMove(c, 60, 150);
            using (Bitmap b = (Bitmap)c.GetImage())
                Assert.NotEqual(Color.Blue.ToArgb(), b.GetPixel(60, 30).ToArgb());
        }

        /// <summary>
        /// OnMouseMove is protected, so reflection calls it to feed the chart a pointer position
        /// without real input.
        /// </summary>
        static void MouseMove(Control c, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.None, 0, x, y, 0) });
        }

        [Fact]
        public void RegisterMovesOnAfterFourCharactersAndJoinsThePartsWithDashes()
        {
            using (Register r = new Register())
            {
                // Focus only moves between controls that are shown, so the form is shown first.
                r.Show();
                TextBox[] boxes = { (TextBox)r.Controls["tbCode1"], (TextBox)r.Controls["tbCode2"], (TextBox)r.Controls["tbCode3"] };
                boxes[0].Focus();
                boxes[0].Text = "ABC";
                Assert.Same(boxes[0], r.ActiveControl);
                boxes[0].Text = "ABCD";
                Assert.Same(boxes[1], r.ActiveControl);
                boxes[1].Text = "EFGH";
                Assert.Same(boxes[2], r.ActiveControl);
                boxes[2].Text = "IJKL";
                Assert.Equal("ABCD-EFGH-IJKL", r.GetCode());
            }
        }
    }
}
