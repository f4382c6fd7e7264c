/*
 * Shows detection statistics for an EServer as one of two charts placed on ChartPanel: Chart1, a
 * time chart for the statistic types before index 3, and Chart2, an XY frequency chart for index
 * 3. The intended order is constructor, then SetServer, then Load; both update methods return at
 * once while no server is set. For frequencies, UpdateChart2 turns the chosen period into a start
 * and end and asks the server for a report, and server_OnFrequencyReport later parses that byte
 * buffer into Chart2. UpdateChart maps rows of the data table onto Chart1 by bucket number, and
 * the print button previews a one-page report of whichever chart the type combo selects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace NorriLix
{
    public partial class Statistics : UserControl
    {
        // decision table actions
        public const int DT_CALL = 1;
        public const int DT_TEXT = 2;
        public const int DT_REG = 3;

        // encode date / time (for speed)  represent date time as int64 timebase
        public const Int64 TICK = 1;          // 100 nano second
        /// <summary>
        /// Tick widths match DateTime.Ticks (100 ns each), so dividing a Ticks value by a width
        /// gives an absolute bucket number; for example 5 * MINUTE_TICKS is 3,000,000,000 ticks per
        /// five-minute bucket.
        /// </summary>
        public const Int64 USEC_TICKS = 10;   // ticks per usec
        public const Int64 MSEC_TICKS = 10000;
        public const Int64 SECOND_TICKS = 10000000;
        public const Int64 MINUTE_TICKS = 600000000;
        public const Int64 HOUR_TICKS = 36000000000;
        public const Int64 DAY_TICKS = 864000000000;

        // object references
        private EServer server;
        /// <summary>
        /// Both charts are built on ChartPanel in Statistics_Load and stay null until then; only
        /// one is visible and enabled at a time.
        /// </summary>
        private Evrafen.ChartTime Chart1;
        private Evrafen.ChartXY Chart2;

        //// decision table variables
        private DataTable data;

        // x axis ranges
        private string[] DayRange = { "00:00", "04:00", "08:00", "12:00", "16:00", "20:00" };
        /// <summary>
        /// Starts on Sunday to match the week start, which subtracts DayOfWeek (Sunday is 0) from
        /// today.
        /// </summary>
        private string[] WeekRange = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
        /// <summary>
        /// The month label arrays are filled in the constructor with "1" up to their length, and
        /// UpdateChart picks one by DaysInMonth.
        /// </summary>
        private string[] MonthRange28 = new string[28];
        private string[] MonthRange29 = new string[29];
        private string[] MonthRange30 = new string[30];
        private string[] MonthRange31 = new string[31];
        private string[] YearRange = { "Jan", "Feb", "Mar", "Apr", "May", "June", "July", "Aug", "Sep", "Oct", "Nov", "Dec" };
        
        /// <summary>
        /// InitializeComponent runs first so the child controls exist, and the control then places
        /// itself inside c.
        /// </summary>
        public Statistics(System.Windows.Forms.Control c)
        {
            InitializeComponent();
            // The loop runs i from 1 to 31 and writes i into every array long enough to hold it,
            // so MonthRange28 ends up holding "1" through "28" and MonthRange31 holds "1" through
            // "31".
            this.Parent = c;

            // load arrays in a loop
            for (int i=1;i<32;i++)
            {
                // 31 days
                MonthRange31[i - 1] = i.ToString();

                // 30 days
                if (i < 31) { MonthRange30[i - 1] = i.ToString(); }

                // 28 - 29 days
                if (i < 30) { MonthRange29[i - 1] = i.ToString(); }

                // 28 days
                if (i < 29) { MonthRange28[i - 1] = i.ToString(); }
            }
        }

        //// pass in a reference to the eserver class
        public void SetServer(EServer _server)
        {
            // Each call adds another subscription to OnFrequencyReport, so calling it more than
            // once for the same server runs the handler once per call for each report.
            server = _server;
            // No chart is refreshed here; the charts pick up the server on the next Restore or
            // combo change.
            server.OnFrequencyReport += new FrequencyReportHandler(server_OnFrequencyReport);
        }

        private void PopulateDatabase()
        {
        }



        ////hide the control
        public void Hibernate()
        {

            // Undocking and shrinking to zero size keeps the hidden control from taking layout
            // space in its parent; Restore undoes this by docking with Fill.
            this.Dock = DockStyle.None;
            this.Width = 0;
            this.Height = 0;
            this.Visible = false;
            this.Enabled = false;
        }

        ////show the control
        public void Restore()
        {
            // Refreshing both charts on restore also sends a new frequency report request to the
            // server.
            this.Dock = DockStyle.Fill;
            this.Visible = true;
            this.Enabled = true;
            UpdateChart();
            UpdateChart2();
        }

        ////load the control
        private void Statistics_Load(object sender, EventArgs e)
        {
            // select default freq detected
            StatTypeCombo.SelectedIndex = 3;

            // create and setup the bar chart
            Chart1 = new Evrafen.ChartTime(ChartPanel);
            // Chart1 starts hidden because the default statistic, index 3, is shown on Chart2.
            Chart1.Visible = false;
            Chart1.Enabled = false;
            Chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            Chart1.LegendX.Clear();
            Chart1.TopCaption = StatTypeCombo.Text + "  " + DateTime.Today.ToLongDateString();
            Chart1.TopCaption2 = "( 5 Minute Totals )";
            Chart1.LegendX.AddRange(DayRange);
            Chart1.LeftCaption = "Detection Count";
            Chart1.YDivisions = 11;
            // 288 divisions are the five-minute buckets in a day (24 * 60 / 5), and XInterval is
            // in minutes.
            Chart1.XDivisions = 288;
            // UpdateChart runs before the lines below, so the XStart, XInterval and Y limits set
            // afterward override whatever it set; with no server it returns at once.
            UpdateChart();
            Chart1.XStart = DateTime.Today;
            Chart1.XInterval = 5;
            Chart1.YMin = 0;
            Chart1.YMax = 100;

            // create and setup the XY chart
            Chart2 = new Evrafen.ChartXY(ChartPanel);
            Chart2.Visible = true;
            Chart2.Enabled = true;
            Chart2.Dock = System.Windows.Forms.DockStyle.Fill;
            Chart2.TopCaption = StatTypeCombo.Text + "  " + DateTime.Today.ToLongDateString();
            Chart2.TopCaption2 = "( Frequency in MHz )";
            Chart2.LeftCaption = "Detection Count";
            Chart2.YDivisions = 11;
            Chart2.XDivisions = 14;
            // With XStart 600 and XInterval 100, 14 divisions span 600 to 2000 MHz, and 1401 bins
            // give one bin per MHz including both ends; the report handler subtracts 600, so 600
            // MHz lands in bin 0 and 2000 MHz in bin 1400.
            Chart2.XBins = 1401;
            UpdateChart2();
            Chart2.XStart = 600;
            Chart2.XInterval = 100;
            Chart2.YMin = 0;
            Chart2.YMax = 100;
        } 
        
        ////when control is resized
        private void Statistics_Resize(object sender, EventArgs e)
        {
            // The chart area fills everything below the top 20% of the control; integer math gives
            // a height of 565 a Top of 113 and a panel height of 452.
            ChartPanel.Top = 2*this.Height/10;
            ChartPanel.Height = this.Height - ChartPanel.Top;
            ChartPanel.Left = 0;
            ChartPanel.Width = this.Width;
        }

        ////when chart panel is resized
        private void ChartPanel_Resize(object sender, EventArgs e)
        {
            // Mono's autoscaling resizes the control inside InitializeComponent, before Load has
            // made the charts.
            if (Chart1 == null) return;

            // resize charts
            Chart1.Left = 0;
            // Both charts are given the size of this control and redrawn; the null check above
            // covers the period before Load has created them.
            Chart1.Width = this.Width;
            Chart1.Top = 0;
            Chart1.Height = this.Height;
            Chart1.Invalidate();

            Chart2.Left = 0;
            Chart2.Width = this.Width;
            Chart2.Top = 0;
            Chart2.Height = this.Height;
            Chart2.Invalidate();
        }

        ////when chart date range is changed
        private void TimePeriodCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both charts are refreshed even though one is hidden, so switching the statistic type
            // later shows the current period; UpdateChart2 only requests data, and Chart2 changes
            // when the report arrives.
            UpdateChart();
            UpdateChart2();
        }

        ////when chart data type is changed
        private void StatTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 3 is "Frequencies Detected"; every other type shares the time chart. The combo
            // is created disabled, so only code can change its selection.
            if (StatTypeCombo.SelectedIndex == 3)
            {
                Chart2.Visible = true;
                Chart2.Enabled = true;
                Chart1.Visible = false;
                Chart1.Enabled = false;
                UpdateChart2();
            }
            else
            {
                Chart1.Visible = true;
                Chart1.Enabled = true;
                Chart2.Visible = false;
                Chart2.Enabled = false;
                UpdateChart();
            }
        }

        ////update the XY chart
        private void UpdateChart2()
        {
            if (server == null) { return; }  // don't embarrass ourselves if server doesn't exist

            // The axis is reset on every call, so settings left by other code do not carry over.
            Chart2.TopCaption2 = "(Frequency in MHz)";
            Chart2.XDivisions = 14;
            Chart2.XStart = 600;
            Chart2.XInterval = 100;

            int d;
            DateTime start;
            DateTime end;

            // Each case builds a period from start to start plus its length in days and uses that
            // sum as the second argument. With no selection (index -1), no case matches and no
            // report is requested.
            switch (TimePeriodCombo.SelectedIndex)
            {
                case 0:     // Today
                    start = DateTime.Today;
                    Chart2.TopCaption = StatTypeCombo.Text + " " + start.ToLongDateString();
                    server.GetFrequencyReport(start, start.AddDays(1));
                    break;

                case 1: // yesterday
                    end = DateTime.Today;
                    start = end.AddDays(-1);
                    Chart2.TopCaption = StatTypeCombo.Text + " " + start.ToLongDateString();
                    server.GetFrequencyReport(start, start.AddDays(1));
                    break;

                case 2: // this week
                    end = DateTime.Today;
                    // On a Wednesday DayOfWeek is 3, so start moves back 3 days to Sunday; last
                    // week moves back another 7.
                    start = end.AddDays(-(int)end.DayOfWeek);
                    Chart2.TopCaption = StatTypeCombo.Text + " the week of " + start.ToLongDateString();
                    server.GetFrequencyReport(start, start.AddDays(7));
                    break;

                case 3: // last week
                    end = DateTime.Today;
                    start = end.AddDays(-(int)end.DayOfWeek - 7);
                    Chart2.TopCaption = StatTypeCombo.Text + " the week of " + start.ToLongDateString();
                    server.GetFrequencyReport(start, start.AddDays(7));
                    break;

                case 4: // this month
                    start = DateTime.Today;
                    // On the 17th this adds -16 days, which lands on the 1st of the month.
                    start = start.AddDays(1 - DateTime.Today.Day);
                    Chart2.TopCaption = StatTypeCombo.Text + " for " + start.ToString("MMMM yyyy");
                    d = DateTime.DaysInMonth(start.Year, start.Month);
                    server.GetFrequencyReport(start, start.AddDays(d));
                    break;

                case 5: // last month
                    start = DateTime.Today;
                    // The month is stepped back before the day is reset; AddMonths clamps the day
                    // to the shorter month (the 31st becomes the 30th), and the next line moves it
                    // to the 1st anyway.
                    start = start.AddMonths(-1);
                    start = start.AddDays(1 - start.Day);
                    Chart2.TopCaption = StatTypeCombo.Text + " for " + start.ToString("MMMM yyyy");
                    d = DateTime.DaysInMonth(start.Year, start.Month);
                    server.GetFrequencyReport(start, start.AddDays(d));
                    break;

                case 6: // this year
                    start = DateTime.Today;
                    // With DayOfYear 100 this moves back 99 days to the first day of the year.
                    start = start.AddDays(1 - DateTime.Today.DayOfYear);
                    Chart2.TopCaption = StatTypeCombo.Text + " for " + start.Year;
                    // A leap year gets a 366-day period so that its last day is included.
                    if (DateTime.IsLeapYear(start.Year)) { server.GetFrequencyReport(start, start.AddDays(366)); }
                    else { server.GetFrequencyReport(start, start.AddDays(365)); }
                    break;

                case 7: // last year
                    start = DateTime.Today;
                    start = start.AddYears(-1);
                    start = start.AddDays(1 - start.DayOfYear);
                    Chart2.TopCaption = StatTypeCombo.Text + " for " + start.Year;
                    if (DateTime.IsLeapYear(start.Year)) { server.GetFrequencyReport(start, start.AddDays(366)); }
                    else { server.GetFrequencyReport(start, start.AddDays(365)); }
                    break;
            }
        }

        // frequency report handler
        private void server_OnFrequencyReport(object sender, byte[] data, ushort len)
        {
            // get record count
            ushort count = BitConverter.ToUInt16(data, 0);

            Int16 freq;
            UInt64 hits;
            // Each record is 10 bytes: a 2-byte Int16 frequency in MHz, then an 8-byte UInt64
            // count, after a 2-byte UInt16 record total. Record n starts at 2 + 10*n, so 3 records
            // need 32 bytes, and a shorter buffer makes BitConverter throw partway through, after
            // Chart2 has already been cleared.
            int pos = 2;

            // wipe out the old data
            Chart2.ClearData();

            // loop over the frequency table
            for (ushort i = 0; i < count; i++)
            {
                // pos moves forward by each field's width, so after record n it points at 2 + 10 *
                // (n + 1). BitConverter reads in the machine's byte order. Subtracting 600 from
                // freq in the SetData call below lines the frequency up with Chart2's XStart of
                // 600. A count of 0 leaves Chart2 cleared but with no data.
                freq = BitConverter.ToInt16(data, pos);
                pos += 2;
                hits = BitConverter.ToUInt64(data, pos);
                pos += 8;

                // set the chart data
                Chart2.SetData(freq-600, hits);
            }

            // normalize the y range
            Chart2.NormalizeYRange();

            // redraw chart
            Chart2.Invalidate();
        }

        //// update the time chart
        private void UpdateChart()
        {
            if (server == null) { return; }  // don't embarrass ourselves if server doesn't exist
            
            //update chart based on range and type
            Chart1.LegendX.Clear();
            DateTime start;
            long start_bucket;

            int d;  // number of days in month

            // Every case divides start.Ticks by the bucket width to get start_bucket, and each
            // row's x index is its bucket number in column 0 minus start_bucket. A row in bucket
            // start_bucket + 12 of the daily view is index 12, which is 01:00. Column 1 goes
            // through Convert.ToInt16, which throws OverflowException for counts above 32767.
            switch (TimePeriodCombo.SelectedIndex)
            {
                case 0:     // Today
                    start = DateTime.Today;
                    Chart1.TopCaption = StatTypeCombo.Text + " " + start.ToLongDateString();
                    Chart1.TopCaption2 = "( 5 Minute Totals )";
                    Chart1.LegendX.AddRange(DayRange);
                    Chart1.XDivisions = 288;
                    Chart1.XStart = start;
                    Chart1.XInterval = 5;
                    if (data != null)
                    {
                        // Midnight is a whole number of five-minute buckets from
                        // DateTime.MinValue, so start_bucket divides exactly and index 0 is 00:00.
                        start_bucket = start.Ticks / (5 * MINUTE_TICKS);
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0])-start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 1: // yesterday
                    DateTime end = DateTime.Today;
                    start = end.AddDays(-1);
                    Chart1.TopCaption = StatTypeCombo.Text + " " + start.ToLongDateString();
                    Chart1.TopCaption2 = "( 5 Minute Totals )";
                    Chart1.LegendX.AddRange(DayRange);
                    Chart1.XDivisions = 288;
                    Chart1.XStart = start;
                    Chart1.XInterval = 5;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / (5 * MINUTE_TICKS);
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 2: // this week
                    end = DateTime.Today;
                    start = end.AddDays(-(int)end.DayOfWeek);
                    Chart1.TopCaption = StatTypeCombo.Text + " the week of " + start.ToLongDateString();
                    Chart1.TopCaption2 = "( 1 Hour Totals )";
                    Chart1.LegendX.AddRange(WeekRange);
                    // 168 is the 7 * 24 hourly buckets in a week, with XInterval at 60 minutes.
                    Chart1.XDivisions = 168;
                    Chart1.XStart = start;
                    Chart1.XInterval = 60;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / HOUR_TICKS;
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 3: // last week
                    end = DateTime.Today;
                    start = end.AddDays(-(int)end.DayOfWeek - 7);
                    Chart1.TopCaption = StatTypeCombo.Text + " the week of " + start.ToLongDateString();
                    Chart1.TopCaption2 = "( 1 Hour Totals )";
                    Chart1.LegendX.AddRange(WeekRange);
                    Chart1.XDivisions = 168;
                    Chart1.XStart = start;
                    Chart1.XInterval = 60;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / HOUR_TICKS;
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 4: // this month
                    start = DateTime.Today;
                    start = start.AddDays(1-DateTime.Today.Day);
                    Chart1.TopCaption = StatTypeCombo.Text + " for " + start.ToString("MMMM yyyy");
                    Chart1.TopCaption2 = "( 4 Hour Totals )";
                    d = DateTime.DaysInMonth(start.Year,start.Month);
                    // DaysInMonth only returns 28 to 31, so one of these cases always supplies the
                    // labels.
                    switch (d)
                    {
                        case 28:  
                            Chart1.LegendX.AddRange(MonthRange28); 
                            break;

                        case 29: 
                            Chart1.LegendX.AddRange(MonthRange29);
                            break;

                        case 30:
                            Chart1.LegendX.AddRange(MonthRange30);
                            break;

                        case 31:
                            Chart1.LegendX.AddRange(MonthRange31);
                            break;
                    }

                    // A day holds six 4-hour buckets, so a 31-day month gets 186 divisions, and
                    // XInterval is 240 minutes.
                    Chart1.XDivisions = 6*d;
                    Chart1.XStart = start;
                    Chart1.XInterval = 240;
                    if (data != null)
                    {
                        // 4 * HOUR_TICKS is 144,000,000,000 ticks, and a day is exactly six of
                        // these buckets, so the first of the month always starts a bucket.
                        start_bucket = start.Ticks / (4 * HOUR_TICKS);
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 5: // last month
                    start = DateTime.Today;
                    start = start.AddMonths(-1);
                    start = start.AddDays(1-start.Day);
                    Chart1.TopCaption = StatTypeCombo.Text + " for " + start.ToString("MMMM yyyy");
                    Chart1.TopCaption2 = "( 4 Hour Totals )";
                    d = DateTime.DaysInMonth(start.Year, start.Month);
                    switch (d)
                    {
                        case 28:
                            Chart1.LegendX.AddRange(MonthRange28);
                            break;

                        case 29:
                            Chart1.LegendX.AddRange(MonthRange29);
                            break;

                        case 30:
                            Chart1.LegendX.AddRange(MonthRange30);
                            break;

                        case 31:
                            Chart1.LegendX.AddRange(MonthRange31);
                            break;
                    }

                    Chart1.XDivisions = 6 * d;
                    Chart1.XStart = start;
                    Chart1.XInterval = 240;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / (4 * HOUR_TICKS);
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 6: // this year
                    start = DateTime.Today;
                    start = start.AddDays(1 - DateTime.Today.DayOfYear);
                    Chart1.TopCaption = StatTypeCombo.Text + " for " + start.Year;
                    Chart1.TopCaption2 = "( Daily Totals )";
                    Chart1.LegendX.AddRange(YearRange);
                    // One division per day of the year, and XInterval 1440 is the number of
                    // minutes in a day.
                    if (DateTime.IsLeapYear(start.Year)) { Chart1.XDivisions = 366; }
                    else { Chart1.XDivisions = 365; }
                    
                    Chart1.XStart = start;
                    Chart1.XInterval = 1440;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / DAY_TICKS;
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;

                case 7: // last year
                    start = DateTime.Today;
                    start = start.AddYears(-1);
                    start = start.AddDays(1 - start.DayOfYear);
                    Chart1.TopCaption = StatTypeCombo.Text + " for " + start.Year;
                    Chart1.TopCaption2 = "( Daily Totals )";
                    Chart1.LegendX.AddRange(YearRange);
                    if (DateTime.IsLeapYear(start.Year)) { Chart1.XDivisions = 366; }
                    else { Chart1.XDivisions = 365; }
                    Chart1.XStart = start;
                    Chart1.XInterval = 1440;
                    if (data != null)
                    {
                        start_bucket = start.Ticks / DAY_TICKS;
                        foreach (DataRow dr in data.Rows)
                        {
                            Chart1.SetData((int)(Convert.ToInt64(dr[0]) - start_bucket), Convert.ToInt16(dr[1]));
                        }
                    }
                    break;
            }

            // These run for every period, including no selection, so the Y range always follows
            // the data that was set and the chart is redrawn.
            Chart1.NormalizeYRange();
            Chart1.Invalidate();
        }

        // populate sample data
        private void SetData()
        {
            //Randomize
            Random Rnd = new Random();

            for (int i = 0; i < Chart1.XDivisions; i++)
            {
                Chart1.SetData(i, Rnd.Next(100) - 50);
            }
        }

        private void ReportButton_Click(object sender, EventArgs e)
        {
            // print the report
            PrintDocument Doc = new PrintDocument();
            // Doc_PrintPage1 draws the whole page each time PrintPage fires.
            Doc.PrintPage += new PrintPageEventHandler(Doc_PrintPage1);
            PrintPreviewDialog PP = new PrintPreviewDialog();
            PP.WindowState = FormWindowState.Maximized;
            PP.ShowIcon = false;
            PP.Name = "NorriLix Report Print Preview";
            PP.Document = Doc;
            // PrintPage runs once to render the preview and again if printing is started from it.
            // HasMorePages is left false, so the report is always one page.
            // Mono's preview has a ToolBar whose print button, tagged 0, does not print, and it
            // leaves its preview controller on the document; .NET's has no ToolBar.
            foreach (Control c in PP.Controls)
                if (c is ToolBar)
                    ((ToolBar)c).ButtonClick += delegate(object s, ToolBarButtonClickEventArgs a)
                    {
                        if (!0.Equals(a.Button.Tag)) return;
                        // Swapping in StandardPrintController before Print sends the page to the
                        // printer rather than into the preview.
                        Doc.PrintController = new StandardPrintController();
                        Doc.Print();
                    };
            // ShowDialog blocks until the preview closes, so the dialog and document are disposed
            // only after every preview and print pass has finished.
            PP.ShowDialog();
            PP.Dispose();
            Doc.Dispose();
        }

        // print document to printer
        private void Doc_PrintPage1(object sender, PrintPageEventArgs e)
        {
            // text to be printed
            string txt = "";

            // get margins
            float text_top = e.MarginBounds.Top;
            float line_height;

            // define target rectangle
            RectangleF rect = new RectangleF(0,0, e.PageBounds.Width,10*e.PageBounds.Height/100);

            // define string format
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // size font to fit the title area
            Font arial = new Font("Arial", 30);
            Size sz = new Size(e.PageBounds.Width, 10 * e.PageBounds.Height / 100);
            // The Arial font is only a template passed to MaxFont and is disposed right away; the
            // returned font is used for both title and footer and is disposed at the end of the
            // method.
            Font font = Evrafen.Toolbox.MaxFont(12, 30, sz, "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX", arial);
            arial.Dispose();

            // measure text height
            line_height = font.GetHeight(e.Graphics);

            // draw title
            e.Graphics.DrawString("NorriLix Statistical Report", font, Brushes.Black, rect, sf);
            text_top += line_height;

            // set quality modes
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // draw chart
            rect.Y = e.PageBounds.Height / 4;
            // The chart image covers 25% to 65% of the page height; on a page 1100 units tall, Y
            // is 275 and the height is 440.
            rect.Height = 4 * e.PageBounds.Height / 10;
            // Indices below 3 are the time chart statistics, matching the chart
            // StatTypeCombo_SelectedIndexChanged makes visible.
            if (StatTypeCombo.SelectedIndex < 3)
            {
                // The using block disposes each image once it has been drawn, so repeated preview
                // and print passes do not leave images behind.
                using (Image chart = this.Chart1.GetImage())
                    e.Graphics.DrawImage(chart, rect);
            }
            else
            {
                using (Image chart = this.Chart2.GetImage())
                    e.Graphics.DrawImage(chart, rect);
            }

            //draw footer
            text_top = 90 * e.PageBounds.Height / 100;
            rect.Y = text_top;
            rect.Height = 10 * e.PageBounds.Height / 100;

            txt = "Provided by: Northwind Instruments Ltd. NorriLix";
            // rect still spans the full page width, so the same centered format centers the footer
            // as it did the title.
            e.Graphics.DrawString(txt, font, Brushes.Black, rect, sf);
            font.Dispose();
            sf.Dispose();
        }

        ////print document to printer
        private void Doc_PrintPage2(object sender, PrintPageEventArgs e)
        {
        }

        private void StatTypeLabel_Click(object sender, EventArgs e)
        {

        }

        private void TimePeriodLabel_Click(object sender, EventArgs e)
        {

        }
    }
}
