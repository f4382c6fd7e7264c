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
