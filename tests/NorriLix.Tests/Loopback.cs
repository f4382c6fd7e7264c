using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Evrafen;
using Evrafen.Connection;
using Xunit;

namespace NorriLix.Tests
{
    /// <summary>
    /// A one-client server on a loopback address for the tests. It frames records with the
    /// project's EVRAFENParser and points Settings.Port at itself.
    /// </summary>
    class Loopback : IDisposable
    {
        TcpListener listener;
        TcpClient client;
        NetworkStream stream;
        public int Port;

        public Loopback(byte last = 1, int port = 0)
        {
            listener = new TcpListener(new IPAddress(new byte[] { 127, 0, 0, last }), port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Settings.Port = Port;
        }

        public bool Accepted()
        {
            if (client == null && listener.Pending())
            {
                client = listener.AcceptTcpClient();
                stream = client.GetStream();
                stream.ReadTimeout = 5000;
            }
            return client != null;
        }

        public void Send(byte id, byte[] payload)
        {
            EVRAFENParser p = new EVRAFENParser();
            byte[] rec = new byte[payload.Length + 1];
            rec[0] = id;
            payload.CopyTo(rec, 1);
            p.Format(rec, (uint)rec.Length);
            stream.Write(p.RecordOut, 0, (int)p.RecordOutLength);
        }

        public byte[] Receive(out byte id)
        {
            EVRAFENParser p = new EVRAFENParser();
            while (!p.RecordComplete())
            {
                int b = stream.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                p.Process((byte)b);
            }
            id = p.RecordID;
            byte[] payload = new byte[p.RecordLength - 1];
            Array.Copy(p.RecordData, payload, payload.Length);
            return payload;
        }

        /// <summary>
        /// Reads past what the client sent: true once it has closed its end, false if it is still
        /// open after 5 s.
        /// </summary>
        public bool ClientClosed()
        {
            try
            {
                while (stream.Read(new byte[256], 0, 256) > 0) { }
                return true;
            }
            catch (IOException e)
            {
                SocketException se = e.InnerException as SocketException;
                return se == null || se.SocketErrorCode != SocketError.TimedOut;
            }
        }

        public void Dispose()
        {
            if (client != null) client.Close();
            listener.Stop();
        }

        /// <summary>
        /// Runs the message loop until the condition holds, for at most 5 s.
        /// </summary>
        public static void Pump(Func<bool> until)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(sw.ElapsedMilliseconds < 5000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The sensor list record of SensorCommand.Load: sensor n is at 127.0.0.(2+n) with mac
        /// 00-1A-2B-3C-4D-0n and description "desc n".
        /// </summary>
        public static byte[] SensorList(params string[] names)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write((ushort)names.Length);
            for (int n = 0; n < names.Length; n++)
            {
                w.Write((short)n);
                w.Write(new byte[] { 127, 0, 0, (byte)(2 + n), 0x00, 0x1A, 0x2B, 0x3C, 0x4D, (byte)n });
                w.Write((ushort)names[n].Length);
                w.Write(Encoding.ASCII.GetBytes(names[n]));
                w.Write((ushort)("desc " + n).Length);
                w.Write(Encoding.ASCII.GetBytes("desc " + n));
            }
            return m.ToArray();
        }

        public static byte[] Measure(ushort mhz, ushort reading, ushort threshold)
        {
            byte[] b = new byte[6];
            BitConverter.GetBytes(mhz).CopyTo(b, 0);
            BitConverter.GetBytes(reading).CopyTo(b, 2);
            BitConverter.GetBytes(threshold).CopyTo(b, 4);
            return b;
        }
    }
}
