/*
 * These tests drive the sensor UI on a real Form with Loopback sockets standing in for the server
 * and the sensors. The helpers work through reflection: Tiles walks the control tree, Field reads
 * private state, and Click raises Click without mouse input. Each test waits on Loopback.Pump
 * until the UI reflects a send, then asserts. The order is send, wait for the change, then assert,
 * because replies arrive asynchronously and are posted through the
 * WindowsFormsSynchronizationContext set at the start.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Evrafen;
using Xunit;

namespace NorriLix.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Depth-first and in Controls order, so tiles[0] is the first sensor added. It stops at
        /// each SensorLight and does not search inside it.
        /// </summary>
        static SensorLight[] Tiles(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => x is SensorLight ? new[] { (SensorLight)x } : Tiles(x)).ToArray();
        }

        /// <summary>
        /// Reads a private instance field by name. If the name is wrong, GetField returns null and
        /// the call throws NullReferenceException.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(Control c)
        {
            // OnClick is protected, so it is invoked through reflection. This raises the control's
            // Click handlers just as a real click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ATileClickShowcasesItAndASecondClickBringsTheGridBack()
        {
            using (Form f = new Form())
            {
                f.ClientSize = new Size(800, 500);
                // Restore must run after Show, and Rearrange after the sensors are added, so the
                // tiles get their grid layout.
                SensorPanel panel = new SensorPanel(f);
                f.Show();
                panel.Restore();
                panel.AddSensor("Lobby", "desc 0", "00-1A-2B-3C-4D-00", "127.0.0.2");
                panel.AddSensor("Hall", "desc 1", "00-1A-2B-3C-4D-01", "127.0.0.3");
                panel.Rearrange();
                SensorLight[] tiles = Tiles(panel);

                // Clicking one tile hides the others and widens it to the panel width minus 60.
                Click(tiles[1]);
                Assert.False(tiles[0].Visible);
                Assert.Equal(panel.Width - 60, tiles[1].Width);

                // A second click on the same tile returns to the grid, where each tile is a sixth
                // of the panel width.
                Click(tiles[1]);
                Assert.True(tiles[0].Visible);
                Assert.Equal(panel.Width / 6, tiles[1].Width);
            }
        }

        [Fact]
        public void EServerConnectFailsWithoutAServer()
        {
            int port;
            // The port comes from a Loopback that is disposed at once, so Connect should find
            // nothing listening there.
            using (Loopback gone = new Loopback()) port = gone.Port;
            Settings.Port = port;
            EServer server = new EServer();
            Assert.False(server.Connect());
            server.Close();
        }

        [Fact]
        public void StatisticsAsksForTodaysReportChartsTheReplyAndPrintsIt()
        {
            // Work the connection posts to the UI is queued on this thread; the Pump waits are
            // what let it run.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (Loopback listener = new Loopback())
            using (Form f = new Form())
            {
                f.ClientSize = new Size(983, 565);
                Statistics stats = new Statistics(f);
                EServer server = new EServer();
                stats.SetServer(server);
                Assert.True(server.Connect());
                // Connecting alone should make Statistics send its report request once the form is
                // shown.
                Loopback.Pump(listener.Accepted);
                f.Show();

                byte id;
                byte[] request = listener.Receive(out id);
                Assert.Equal(EServer.ID_FREQUENCY_REPORT_REQUEST, id);
                // The request is two Int64 tick values at offsets 0 and 8, from today's midnight
                // to tomorrow's.
                Assert.Equal(DateTime.Today.Ticks, BitConverter.ToInt64(request, 0));
                Assert.Equal(DateTime.Today.AddDays(1).Ticks, BitConverter.ToInt64(request, 8));

                MemoryStream m = new MemoryStream();
                BinaryWriter w = new BinaryWriter(m);
                // The reply is a ushort record count followed by (short frequency, ulong count)
                // pairs, written little-endian by BinaryWriter.
                w.Write((ushort)2);
                w.Write((short)850); w.Write((ulong)3);
                w.Write((short)1900); w.Write((ulong)17);
                listener.Send(EServer.ID_FREQUENCY_REPORT, m.ToArray());

                ChartXY chart = (ChartXY)Field(stats, "Chart2");
                // XData is indexed by frequency minus 600, so 1900 lands at slot 1300 and 850 at
                // slot 250.
                Loopback.Pump(() => chart.XData[1900 - 600] == 17);
                Assert.Equal(3ul, chart.XData[850 - 600]);
                // Only the two sent counts are in the chart, since 3 + 17 = 20.
                Assert.Equal(20ul, chart.XData.Aggregate(0ul, (a, v) => a + v));
                Assert.Equal(100ul, chart.YMax);

                PrintDocument doc = new PrintDocument();
                PreviewPrintController preview = new PreviewPrintController();
                doc.PrintController = preview;
                // Binds the private Doc_PrintPage1 handler of this Statistics instance by name;
                // PreviewPrintController renders into memory, and one preview page means the
                // handler ended printing after a single page.
                doc.PrintPage += (PrintPageEventHandler)Delegate.CreateDelegate(typeof(PrintPageEventHandler), stats, "Doc_PrintPage1");
                doc.Print();
                Assert.Single(preview.GetPreviewPageInfo());
                server.Close();
            }
        }

        [Fact]
        public void MainWindowShowsTheListedSensorsTheirReadingsAndAlertsAndClosesItsConnections()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (Loopback server = new Loopback())
            using (Loopback sensor = new Loopback(2, server.Port))
            {
                MainWindow window = new MainWindow();
                window.Show();
                // The window connects to the server by itself when shown, and starts in realtime
                // state.
                Loopback.Pump(server.Accepted);
                Assert.Equal(State.STATE_REALTIME, State.Current);

                server.Send(EServer.ID_SENSOR_LIST, Loopback.SensorList("Lobby", "Hall"));
                Loopback.Pump(() => Tiles(window).Length == 2);
                SensorLight[] tiles = Tiles(window);

                Loopback.Pump(sensor.Accepted);
                sensor.Send(Sensor.ID_MEASURE, Loopback.Measure(850, 120, 100));
                // The sample at 850 (120 against 100) turns the tile Tomato. The test waits for
                // that before sending the next sample, so the two updates are seen in order.
                Loopback.Pump(() => tiles[0].BackColor == Color.Tomato);
                sensor.Send(Sensor.ID_MEASURE, Loopback.Measure(852, 20, 100));
                // The 852 sample (20 against 100) sets the detect text and turns the tile back to
                // DarkSeaGreen.
                Loopback.Pump(() => (string)Field(tiles[0], "detect") == "Detected 850 MHz");
                Assert.Equal(Color.DarkSeaGreen, tiles[0].BackColor);

                server.Send(EServer.ID_ALERT, new byte[] { 1, 0x84, 0x03, 150, 0, 100, 0, State.AUTO_THRESHOLD_ON, State.BAND_EU, State.OUTPUT_THRESHOLD });
                Loopback.Pump(() => ((string)Field(tiles[1], "alert")).Length > 0);
                // The alert goes to the second tile, and its text is made from the alert bytes and
                // State flags.
                Assert.Equal("ALERT 900 MHz  150 / 100 (auto)\nEurope, > Threshold", Field(tiles[1], "alert"));

                window.Close();
                // Closing the window must close both the server link and the sensor link.
                Assert.True(server.ClientClosed());
                Assert.True(sensor.ClientClosed());
            }
        }
    }
}
