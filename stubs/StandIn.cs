// Stand-in for the NorriLix server and its sensors, so that NorriLix can be run and tried on one
// machine. It is not the real server. The server half listens on 127.0.0.1:PORT, sends its sensor
// list to each client that connects, answers frequency report requests from its detections and
// sends alerts. Sensor n listens on 127.0.0.(2+n):PORT and plays its reading lines to its client.
// Records are framed by the project's own EVRAFENParser and sent through its Portal.
//
// Usage: StandIn.exe INPUT [PORT]   (PORT is NorriLix's Settings.Port, 10001 unless set)
// INPUT lines ('#' lines and blank lines are skipped):
//   sensor NAME DESC MAC                 a sensor, numbered from 0 in file order
//   settings AUTO BAND OUTPUT            the bytes sent in each alert (default 1 0 1)
//   detection YYYY-MM-DDTHH:MM MHZ       a past detection, counted by frequency reports
//   reading N MHZ READING THRESHOLD MS   sensor N sends this measure record, then waits MS ms; a
//                                        reading at or above its threshold is also a detection
//                                        now and an alert to the server's clients
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evrafen.Connection;

namespace StandIn
{
    // The record IDs of NorriLix's EServer and Sensor.
    static class Id
    {
        public const byte SENSOR_LIST = 0x01;
        public const byte FREQUENCY_REPORT_REQUEST = 0x02;
        public const byte FREQUENCY_REPORT = 0x03;
        public const byte ALERT = 0x04;
        public const byte MEASURE = 0x05;
    }

    // One accepted socket as a Portal's connection. A closed stream closes the Portal.
    class SocketConnection : IConnection
    {
        TcpClient client;
        NetworkStream stream;
        public Portal Portal;

        public SocketConnection(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public bool Open(uint devnum) { return true; }

        public void Close() { client.Close(); }

        public int Read(ref byte[] buffer, uint maxlen)
        {
            int n = stream.Read(buffer, 0, (int)maxlen);
            if (n > 0) return n;
            Portal.Close();
            return -1;
        }

        public int Write(byte[] buffer, uint length)
        {
            stream.Write(buffer, 0, (int)length);
            return 0;
        }
    }

    class Sensor
    {
        public string Name, Desc;
        public byte[] Mac = new byte[6];
        public List<ushort[]> Readings = new List<ushort[]>(); // MHz, reading, threshold, ms
    }

    static class Program
    {
        static int Port = 10001;
        static List<Sensor> Sensors = new List<Sensor>();
        static byte Auto = 1, Band = 0, Output = 1;
        static List<KeyValuePair<DateTime, ushort>> Detections = new List<KeyValuePair<DateTime, ushort>>();
        static List<Portal> Clients = new List<Portal>();

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: StandIn.exe INPUT [PORT]");
                return 2;
            }
            if (args.Length > 1) Port = int.Parse(args[1]);
            Load(args[0]);

            Listen(IPAddress.Loopback, ServeClient);
            for (int n = 0; n < Sensors.Count; n++)
            {
                Sensor s = Sensors[n];
                short number = (short)n;
                Listen(new IPAddress(new byte[] { 127, 0, 0, (byte)(2 + n) }), c => new Thread(() => PlayReadings(number, s, c)) { IsBackground = true }.Start());
            }
            Console.WriteLine("stand-in: server on 127.0.0.1:{0}, {1} sensors", Port, Sensors.Count);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void Load(string path)
        {
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] f = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#")) continue;
                switch (f[0])
                {
                    case "sensor":
                        Sensor s = new Sensor();
                        s.Name = f[1];
                        s.Desc = string.Join(" ", f, 2, f.Length - 3);
                        s.Mac = f[f.Length - 1].Split('-', ':').Select(x => Convert.ToByte(x, 16)).ToArray();
                        Sensors.Add(s);
                        break;
                    case "settings":
                        Auto = byte.Parse(f[1]); Band = byte.Parse(f[2]); Output = byte.Parse(f[3]);
                        break;
                    case "detection":
                        Detections.Add(new KeyValuePair<DateTime, ushort>(
                            DateTime.ParseExact(f[1], "yyyy-MM-dd'T'HH:mm", CultureInfo.InvariantCulture), ushort.Parse(f[2])));
                        break;
                    case "reading":
                        Sensors[int.Parse(f[1])].Readings.Add(new[] { ushort.Parse(f[2]), ushort.Parse(f[3]), ushort.Parse(f[4]), ushort.Parse(f[5]) });
                        break;
                    default:
                        throw new FormatException("unknown line: " + raw);
                }
            }
        }

        static void Listen(IPAddress address, Action<Portal> serve)
        {
            TcpListener listener = new TcpListener(address, Port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    SocketConnection c = new SocketConnection(listener.AcceptTcpClient());
                    c.Portal = new Portal(new EVRAFENParser(), c);
                    Console.WriteLine("stand-in: client on {0}", address);
                    // serve subscribes and queues before the Portal starts receiving and sending.
                    serve(c.Portal);
                    c.Portal.Connect(0);
                }
            }) { IsBackground = true }.Start();
        }

        static void Send(Portal p, byte id, byte[] payload)
        {
            byte[] rec = new byte[payload.Length + 1];
            rec[0] = id;
            payload.CopyTo(rec, 1);
            p.Write(rec, (uint)rec.Length);
        }

        static void ServeClient(Portal p)
        {
            p.NewRecord += Report;
            lock (Clients) Clients.Add(p);

            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write((ushort)Sensors.Count);
            for (int n = 0; n < Sensors.Count; n++)
            {
                w.Write((short)n);
                w.Write(new byte[] { 127, 0, 0, (byte)(2 + n) });
                w.Write(Sensors[n].Mac);
                w.Write((ushort)Sensors[n].Name.Length); w.Write(Encoding.ASCII.GetBytes(Sensors[n].Name));
                w.Write((ushort)Sensors[n].Desc.Length); w.Write(Encoding.ASCII.GetBytes(Sensors[n].Desc));
            }
            Send(p, Id.SENSOR_LIST, m.ToArray());
        }

        // Counts the detections in [start, end) per MHz.
        static void Report(object sender, RecordEventArgs e)
        {
            if (e.ID != Id.FREQUENCY_REPORT_REQUEST) return;
            DateTime start = new DateTime(BitConverter.ToInt64(e.Data, 0));
            DateTime end = new DateTime(BitConverter.ToInt64(e.Data, 8));
            List<IGrouping<ushort, KeyValuePair<DateTime, ushort>>> bins;
            lock (Detections)
                bins = Detections.Where(d => d.Key >= start && d.Key < end).GroupBy(d => d.Value).OrderBy(g => g.Key).ToList();

            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write((ushort)bins.Count);
            foreach (var g in bins)
            {
                w.Write((short)g.Key);
                w.Write((ulong)g.Count());
            }
            Send((Portal)sender, Id.FREQUENCY_REPORT, m.ToArray());
            Console.WriteLine("stand-in: report {0:g} to {1:g}, {2} frequencies", start, end, bins.Count);
        }

        static void PlayReadings(short number, Sensor s, Portal p)
        {
            foreach (ushort[] r in s.Readings)
            {
                byte[] measure = new byte[6];
                BitConverter.GetBytes(r[0]).CopyTo(measure, 0);
                BitConverter.GetBytes(r[1]).CopyTo(measure, 2);
                BitConverter.GetBytes(r[2]).CopyTo(measure, 4);
                Send(p, Id.MEASURE, measure);
                if (r[1] >= r[2])
                {
                    lock (Detections) Detections.Add(new KeyValuePair<DateTime, ushort>(DateTime.Now, r[0]));
                    byte[] alert = new byte[10];
                    alert[0] = (byte)number;
                    BitConverter.GetBytes(r[0]).CopyTo(alert, 1);
                    BitConverter.GetBytes(r[1]).CopyTo(alert, 3);
                    BitConverter.GetBytes(r[2]).CopyTo(alert, 5);
                    alert[7] = Auto; alert[8] = Band; alert[9] = Output;
                    lock (Clients)
                        foreach (Portal c in Clients)
                            if (!c.ShuttingDown) Send(c, Id.ALERT, alert);
                }
                Thread.Sleep(r[3]);
            }
        }
    }
}
