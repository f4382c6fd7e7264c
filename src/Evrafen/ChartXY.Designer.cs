namespace Evrafen
{
    partial class ChartXY
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ChartXY
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ChartXY";
            this.Size = new System.Drawing.Size(615, 402);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Chart_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Chart_MouseMove);
            this.Resize += new System.EventHandler(this.Chart_Resize);
            this.ResumeLayout(false);
        }
    }
}
