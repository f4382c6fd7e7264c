using System;
using System.Drawing;
using System.Windows.Forms;
using Evrafen;

namespace NorriLix
{
    /// <summary>
    /// One sensor's tile on the SensorPanel: its name, description, mac and ip, the last reading,
    /// the last detected frequency and the last alert. The tile is lit while the last reading is at
    /// or above its threshold. A click raises Return.
    /// </summary>
    public class SensorLight : UserControl
    {
        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);

        /// <summary>
        /// State is 1 when the tile asks to be showcased and 0 when it asks to go back to the grid.
        /// </summary>
        public class ReturnEventArgs : EventArgs
        {
            public short ID;
            public int State;

            public ReturnEventArgs(short id, int state)
            {
                ID = id;
                State = state;
            }
        }

        public event ReturnEventHandler Return;

        short id;
        string name;
        string desc;
        string mac;
        string ip;

        string reading = "";
        string detect = "";
        string alert = "";
        bool showcased = false;

        public SensorLight(SensorPanel p, short id, string name, string desc, string mac, string ip)
        {
            this.id = id;
            this.name = name;
            this.desc = desc;
            this.mac = mac;
            this.ip = ip;

            BackColor = Color.DarkSeaGreen;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Parent = p;
        }

        public void Showcase()
        {
            showcased = true;
            BorderStyle = BorderStyle.Fixed3D;
        }

        public void Normal()
        {
            showcased = false;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public void NewData(MeasureData md)
        {
            reading = md.frequency + " MHz  " + md.reading + " / " + md.threshold;
            BackColor = md.reading >= md.threshold ? Color.Tomato : Color.DarkSeaGreen;
            Invalidate();
        }

        public void NewDetect(DetectData dd)
        {
            detect = "Detected " + dd.frequency + " MHz";
            Invalidate();
        }

        public void NewAlert(UInt16 fmhz, UInt16 val, UInt16 threshold, byte auto, byte band, byte output)
        {
            State.Band = band;
            State.Output = output;
            alert = "ALERT " + fmhz + " MHz  " + val + " / " + threshold
                + (auto == State.AUTO_THRESHOLD_ON ? " (auto)" : "")
                + "\n" + State.GetBandStr() + ", " + State.output_mode_str;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Return != null)
                Return(this, new ReturnEventArgs(id, showcased ? 0 : 1));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = name + "\n" + desc + "\n" + mac + "\n" + ip + "\n" + reading + "\n" + detect + "\n" + alert;
            using (Font f = Toolbox.MaxFont(6, 48, ClientSize, text, Font))
                e.Graphics.DrawString(text, f, Brushes.Black, ClientRectangle);
        }
    }
}
