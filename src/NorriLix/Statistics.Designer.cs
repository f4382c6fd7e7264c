namespace NorriLix
{
    partial class Statistics
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.StatusTimer = new System.Windows.Forms.Timer(this.components);
            this.ChartPanel = new System.Windows.Forms.Panel();
            this.TimePeriodCombo = new System.Windows.Forms.ComboBox();
            this.StatTypeCombo = new System.Windows.Forms.ComboBox();
            this.TimePeriodLabel = new System.Windows.Forms.Label();
            this.StatTypeLabel = new System.Windows.Forms.Label();
            this.ReportButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ChartPanel
            // 
            this.ChartPanel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ChartPanel.Location = new System.Drawing.Point(0, 175);
            this.ChartPanel.Name = "ChartPanel";
            this.ChartPanel.Size = new System.Drawing.Size(923, 390);
            this.ChartPanel.TabIndex = 0;
            this.ChartPanel.Resize += new System.EventHandler(this.ChartPanel_Resize);
            // 
            // TimePeriodCombo
            // 
            this.TimePeriodCombo.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimePeriodCombo.FormattingEnabled = true;
            this.TimePeriodCombo.Items.AddRange(new object[] {
            "Today",
            "Yesterday",
            "This Week",
            "Last Week",
            "This Month",
            "Last Month",
            "This Year",
            "Last Year"});
            this.TimePeriodCombo.Location = new System.Drawing.Point(469, 10);
            this.TimePeriodCombo.Name = "TimePeriodCombo";
            this.TimePeriodCombo.Size = new System.Drawing.Size(158, 29);
            this.TimePeriodCombo.TabIndex = 1;
            this.TimePeriodCombo.Text = "Today";
            this.TimePeriodCombo.SelectedIndexChanged += new System.EventHandler(this.TimePeriodCombo_SelectedIndexChanged);
            // 
            // StatTypeCombo
            // 
            this.StatTypeCombo.AutoCompleteCustomSource.AddRange(new string[] {
            "Cell Phone Detections"});
            this.StatTypeCombo.Enabled = false;
            this.StatTypeCombo.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StatTypeCombo.FormattingEnabled = true;
            this.StatTypeCombo.Items.AddRange(new object[] {
            "Call Detections",
            "Text Detections",
            "Registration Detections",
            "Frequencies Detected"});
            this.StatTypeCombo.Location = new System.Drawing.Point(117, 9);
            this.StatTypeCombo.Name = "StatTypeCombo";
            this.StatTypeCombo.Size = new System.Drawing.Size(195, 29);
            this.StatTypeCombo.TabIndex = 2;
            this.StatTypeCombo.Text = "Frequencies Detected";
            this.StatTypeCombo.SelectedIndexChanged += new System.EventHandler(this.StatTypeCombo_SelectedIndexChanged);
            // 
            // TimePeriodLabel
            // 
            this.TimePeriodLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimePeriodLabel.Location = new System.Drawing.Point(350, 13);
            this.TimePeriodLabel.Name = "TimePeriodLabel";
            this.TimePeriodLabel.Size = new System.Drawing.Size(113, 23);
            this.TimePeriodLabel.TabIndex = 4;
            this.TimePeriodLabel.Text = "Time Period : ";
            this.TimePeriodLabel.Click += new System.EventHandler(this.TimePeriodLabel_Click);
            // 
            // StatTypeLabel
            // 
            this.StatTypeLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StatTypeLabel.Location = new System.Drawing.Point(31, 13);
            this.StatTypeLabel.Name = "StatTypeLabel";
            this.StatTypeLabel.Size = new System.Drawing.Size(80, 20);
            this.StatTypeLabel.TabIndex = 5;
            this.StatTypeLabel.Text = "Statistic : ";
            this.StatTypeLabel.Click += new System.EventHandler(this.StatTypeLabel_Click);
            // 
            // ReportButton
            // 
            this.ReportButton.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReportButton.Location = new System.Drawing.Point(670, 8);
            this.ReportButton.Name = "ReportButton";
            this.ReportButton.Size = new System.Drawing.Size(213, 28);
            this.ReportButton.TabIndex = 6;
            this.ReportButton.Text = "Print Report";
            this.ReportButton.UseVisualStyleBackColor = true;
            this.ReportButton.Click += new System.EventHandler(this.ReportButton_Click);
            // 
            // Statistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.Controls.Add(this.ReportButton);
            this.Controls.Add(this.StatTypeLabel);
            this.Controls.Add(this.TimePeriodLabel);
            this.Controls.Add(this.StatTypeCombo);
            this.Controls.Add(this.TimePeriodCombo);
            this.Controls.Add(this.ChartPanel);
            this.Name = "Statistics";
            this.Size = new System.Drawing.Size(983, 565);
            this.Load += new System.EventHandler(this.Statistics_Load);
            this.Resize += new System.EventHandler(this.Statistics_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer StatusTimer;
        private System.Windows.Forms.Panel ChartPanel;
        private System.Windows.Forms.ComboBox TimePeriodCombo;
        private System.Windows.Forms.ComboBox StatTypeCombo;
        private System.Windows.Forms.Label TimePeriodLabel;
        private System.Windows.Forms.Label StatTypeLabel;
        private System.Windows.Forms.Button ReportButton;
    }
}
