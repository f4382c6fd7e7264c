using System;
using System.Drawing;
using System.Windows.Forms;
using Evrafen;

namespace NorriLix
{
    /// <summary>
    /// Holds the Real Time and Statistics screens, shows one and hibernates the other, and joins
    /// the server and the sensors to them.
    /// </summary>
    public class MainWindow : Form
    {
        SensorPanel sensorPanel;
        Statistics statistics;
        EServer server;
        SensorCommand sensors = new SensorCommand();

        public MainWindow()
        {
            Text = "NorriLix";
            ClientSize = new Size(1000, 700);

            MenuStrip menu = new MenuStrip();
            menu.Items.Add("Real Time", null, RealTime_Click);
            menu.Items.Add("Statistics", null, Statistics_Click);
            Panel host = new Panel();
            host.Dock = DockStyle.Fill;
            Controls.Add(host);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // Both screens load when the window is first shown; Shown then hibernates one.
            sensorPanel = new SensorPanel(host);
            statistics = new Statistics(host);

            // Made here, after the form has set up the UI thread's SynchronizationContext.
            server = new EServer();
            server.OnPacket += new PacketHandler(server_OnPacket);
            statistics.SetServer(server);

            sensors.OnMeasureData += new MeasureDataHandler(sensors_OnMeasureData);
            sensors.OnDetectData += new DetectDataHandler(sensors_OnDetectData);

            Shown += new EventHandler(MainWindow_Shown);
            FormClosed += new FormClosedEventHandler(MainWindow_FormClosed);
        }

        private void MainWindow_Shown(object sender, EventArgs e)
        {
            RealTime_Click(this, EventArgs.Empty);
            server.Connect();
        }

        private void RealTime_Click(object sender, EventArgs e)
        {
            State.Last = State.Current;
            State.Current = State.STATE_REALTIME;
            statistics.Hibernate();
            sensorPanel.Restore();
        }

        private void Statistics_Click(object sender, EventArgs e)
        {
            State.Last = State.Current;
            State.Current = State.STATE_STATISTICS;
            sensorPanel.Hibernate();
            statistics.Restore();
        }

        /// <summary>
        /// A sensor list record replaces the tiles; an alert record is byte sensor, UInt16 MHz,
        /// UInt16 value, UInt16 threshold, byte auto, byte band, byte output.
        /// </summary>
        private void server_OnPacket(object sender, Packet p)
        {
            if (p.ID == EServer.ID_SENSOR_LIST)
            {
                sensors.Load(p.Data, p.Length);
                sensorPanel.ClearSensors();
                for (int i = 0; i < sensors.GetCount(); i++)
                    sensorPanel.AddSensor(sensors.GetName(i), sensors.GetDesc(i), sensors.GetAddress(i), sensors.GetIp(i));
                sensorPanel.Rearrange();
            }
            else if (p.ID == EServer.ID_ALERT)
            {
                State.AlertId = p.Data[0];
                State.AlertFrequencyMHz = BitConverter.ToUInt16(p.Data, 1);
                State.AlertValue = BitConverter.ToUInt16(p.Data, 3);
                State.AlertThreshold = BitConverter.ToUInt16(p.Data, 5);
                State.AutoLevel = p.Data[7];
                sensorPanel.Alert(State.AlertId, State.AlertFrequencyMHz, State.AlertValue, State.AlertThreshold, State.AutoLevel, p.Data[8], p.Data[9]);
            }
        }

        // The sensors raise these on their receive threads.
        private void sensors_OnMeasureData(object sender, MeasureData md)
        {
            BeginInvoke((MethodInvoker)delegate { sensorPanel.NewData(md.id, md); });
        }

        private void sensors_OnDetectData(object sender, DetectData dd)
        {
            BeginInvoke((MethodInvoker)delegate { sensorPanel.NewDetect(dd.id, dd); });
        }

        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            sensors.Shutdown();
            server.Close();
        }
    }
}
