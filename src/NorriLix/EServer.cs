using System;
using System.Threading;
using Evrafen;
using Evrafen.Connection;

namespace NorriLix
{
    /// <summary>
    /// The client of the NorriLix server at Settings.IpAddress : Settings.Port. Its events are
    /// raised on the thread that created it.
    /// </summary>
    public class EServer
    {
        public const byte ID_SENSOR_LIST = 0x01;
        public const byte ID_FREQUENCY_REPORT_REQUEST = 0x02;
        public const byte ID_FREQUENCY_REPORT = 0x03;
        public const byte ID_ALERT = 0x04;

        public event FrequencyReportHandler OnFrequencyReport;
        public event PacketHandler OnPacket;

        SynchronizationContext context;
        Portal Port;

        public EServer()
        {
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            Port = new Portal(new EVRAFENParser(), new TCPIP(Settings.IpAddress, Settings.Port));
            Port.NewRecord += new RecordEventHandler(Port_NewRecord);
        }

        public bool Connect()
        {
            return Port.Connect(0);
        }

        public void Close()
        {
            Port.Close();
        }

        /// <summary>
        /// Asks for the detections per MHz from start up to, not including, end.
        /// </summary>
        public void GetFrequencyReport(DateTime start, DateTime end)
        {
            byte[] rec = new byte[17];
            rec[0] = ID_FREQUENCY_REPORT_REQUEST;
            BitConverter.GetBytes(start.Ticks).CopyTo(rec, 1);
            BitConverter.GetBytes(end.Ticks).CopyTo(rec, 9);
            Port.Write(rec, (uint)rec.Length);
        }

        /// <summary>
        /// Runs on the Portal's receive thread. The record ends with its checksum byte, which the
        /// packet's length leaves out.
        /// </summary>
        private void Port_NewRecord(object sender, RecordEventArgs e)
        {
            Packet p = new Packet();
            p.ID = (byte)e.ID;
            p.Data = e.Data;
            p.Length = (ushort)(e.Length - 1);
            context.Post(delegate { Raise(p); }, null);
        }

        private void Raise(Packet p)
        {
            if (p.ID == ID_FREQUENCY_REPORT)
            {
                if (OnFrequencyReport != null)
                    OnFrequencyReport(this, p.Data, p.Length);
            }
            else if (OnPacket != null)
                OnPacket(this, p);
        }
    }
}
