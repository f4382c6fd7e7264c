namespace NorriLix
{
    /// <summary>
    /// Each handler gets the raising object as sender, as in the usual .NET event pattern.
    /// </summary>
    public delegate void DataHandler(object sender, Data dd);
    public delegate void DetectDataHandler(object sender, DetectData dd);
    public delegate void FrequencyReportHandler(object sender, byte[] data, ushort len);
    public delegate void MeasureDataHandler(object sender, MeasureData md);
    public delegate void PacketHandler(object sender, Packet p);
}

namespace NorriLix
{
    /// <summary>
    /// What every sensor record carries: the sensor's number and its mac address.
    /// </summary>
    public class Data
    {
        public short id;
        public string address = "";
    }

    /// <summary>
    /// One measure record: the frequency in MHz, the reading and the threshold it is held to.
    /// </summary>
    public class MeasureData : Data
    {
        public ushort frequency;
        public ushort reading;
        public ushort threshold;
    }

    /// <summary>
    /// One finished detection: the last frequency at or above the threshold.
    /// </summary>
    public class DetectData : Data
    {
        public ushort frequency;
        public double threshold;
    }

    /// <summary>
    /// One record received from the server: its ID, its payload and the payload's length.
    /// </summary>
    public class Packet
    {
        public byte ID;
        public byte[] Data;
        public ushort Length;
    }
}
