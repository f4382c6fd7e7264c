/*
 * Hosts one SensorLight child control per sensor and lays them out in a grid of five columns
 * inside a 30-pixel margin. A light's Return event switches the panel between that grid and a
 * showcase view, where one light fills the panel and the others are hidden. Measurements,
 * detections and alerts reach a light through its position in the list, which is the ID it was
 * given when added. Hibernate collapses the panel and Restore docks it again and re-runs the
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NorriLix
{
    public partial class SensorPanel : UserControl
    {
        /// <summary>
        /// The grid layout divides the usable height by this count, so each grid row gets a fifth
        /// of it.
        /// </summary>
        const int SL_PAGE_ROWS = 5;
        const int SL_ROWS = 4 * SL_PAGE_ROWS;
        const int SL_COLS = 5;

        Font StatFont;

        StringFormat sf = new StringFormat();

        RectangleF RegRect;
        RectangleF TextRect;
        RectangleF CallRect;

        MeasureDataHandler mdh;

        List<SensorLight> sl = new List<SensorLight>();

        bool ShowcaseMode = false;
        /// <summary>
        /// This index is used only while ShowcaseMode is true and is reset to -1 when the lights
        /// are cleared.
        /// </summary>
        short ShowcaseIndex = -1;

        public SensorPanel(Control c)
        {
            InitializeComponent();
            this.Parent = c;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            StatFont = new Font(FontFamily.GenericMonospace, 14, FontStyle.Regular);
            RegRect = new RectangleF(0, 0, 0, 0);
            TextRect = new RectangleF(0, 0, 0, 0);
            CallRect = new RectangleF(0, 0, 0, 0);
        }

        public void Hibernate()
        {
            // get the control out of the way.
            this.Dock = DockStyle.None;
            // Undocking and setting a zero size stops the hidden panel from taking layout space in
            // its parent.
            this.Width = 0;
            this.Height = 0;
            this.Visible = false;
            this.Enabled = false;
        }

        public void Restore()
        {
            //restore the control state.
            this.Dock = DockStyle.Fill;
            this.Visible = true;
            this.Enabled = true;
            Rearrange();
        }

        private void SensorPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            for (int x = 0; x < SL_COLS * 5; x++)
            {
                int nx = x * this.Width / (SL_COLS * 5);
                g.DrawLine(Pens.Black, nx, 0, nx, this.Height);
                for (int y = 0; y < 25; y++)
                {
                    int ny = y * this.Height / 25;
                    g.DrawLine(Pens.Black, 0, ny, this.Width, ny);
                }
            }
        }

        private void SensorPanel_Resize(object sender, EventArgs e)
        {
            // Invalidate makes the background grid repaint at the new size.
            this.Invalidate();
            Rearrange();
        }

        public void Rearrange()
        {
            int C_LEFT = 30;
            int C_RIGHT = this.Width - 30;

            int C_TOP = 30;
            int C_BOTTOM = this.Height - 30;

            int W = (C_RIGHT - C_LEFT);
            int H = (C_BOTTOM - C_TOP);

            int pad_x = 15;

            if (!ShowcaseMode)
            {
                for (int i = 0; i < sl.Count; i++)
                {
                    // Example for a 781 by 481 panel: W is 721 and H is 421, so light 7 (column 2,
                    // row 1) gets Left 45+288=333, Top 45+84=129 and size 130 by 80.
                    sl[i].Left = C_LEFT + pad_x + (i % SL_COLS) * W / SL_COLS;
                    sl[i].Top = C_TOP + pad_x + (i / SL_COLS) * H / SL_PAGE_ROWS;

                    sl[i].Height = this.Height / 6;
                    sl[i].Width = this.Width / 6;
                } 
            }
            else
            {
                // In showcase mode only the chosen light is moved, to fill the area inside the
                // 30-pixel margin.
                sl[ShowcaseIndex].Left = C_LEFT;
                sl[ShowcaseIndex].Top = C_TOP;
                sl[ShowcaseIndex].Height = H;
                sl[ShowcaseIndex].Width = W;
            }
        }

        private void SensorPanel_Load(object sender, EventArgs e)
        {
            sl.Clear();
        }

        public void AddSensor(string name, string desc, string mac, string ip)
        {
            // The ID is the light's list position, so the ID that comes back in ReturnEventArgs
            // can index sl directly.
            SensorLight l = new SensorLight(this, (short)(sl.Count), name, desc, mac, ip);
            l.Visible = true;
            l.Enabled = true;

            l.Return += new SensorLight.ReturnEventHandler(sl_item_Return);

            sl.Add(l);
        }

        private void sl_item_Return(Object sender, SensorLight.ReturnEventArgs e)
        {
            // State 0 returns to the grid; any other state shows light e.ID on its own.
            if (e.State == 0)
            {
                ShowcaseMode = false;
            }
            else
            {
                ShowcaseMode = true;
                ShowcaseIndex = e.ID;
            }

            for (int i = 0; i < sl.Count; i++)
            {
                if (e.State == 0)
                {
                    if (i == e.ID) // making this one normal
                        sl[i].Normal();
                    else
                        sl[i].Show();
                }
                else
                {
                    if (i == e.ID) // making this one show top.
                        sl[i].Showcase();

                    else // hiding this one
                        sl[i].Hide();
                }
            }

            // Layout runs after the visibility changes, so the chosen light takes the full area or
            // the grid positions come back.
            Rearrange();
        }

        public void ClearSensors()
        {
            foreach (SensorLight l in sl)
            {
                l.Dispose();
            }

            // Showcase state is reset together with the list, so a later Rearrange never indexes a
            // light that has been removed.
            sl.Clear();
            ShowcaseMode = false;
            ShowcaseIndex = -1;
        }

        public void NewData(int index, MeasureData md)
        {
            // The index must be within the current list, or the List indexer throws
            // ArgumentOutOfRangeException.
            sl[index].NewData(md);
        }

        public void NewDetect(int index, DetectData dd)
        {
            sl[index].NewDetect(dd);
        }

        public void Alert(byte id, UInt16 fmhz, UInt16 val, UInt16 threshold, byte auto, byte band, byte output)
        {
            sl[id].NewAlert(fmhz, val, threshold, auto, band, output);
        }
    }
}
