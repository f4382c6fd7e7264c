namespace NorriLix
{
    partial class SensorPanel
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
            // SensorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(105, 125, 105);
            this.Name = "SensorPanel";
            this.Size = new System.Drawing.Size(781, 481);
            this.Load += new System.EventHandler(this.SensorPanel_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SensorPanel_Paint);
            this.Resize += new System.EventHandler(this.SensorPanel_Resize);
            this.ResumeLayout(false);
        }
    }
}
