using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Evrafen.Connection
{
    public class TCPIP : IConnection
    {
        #region Threads

        Thread ReceiveThread;
        Thread SendThread;



       #endregion

        #region Private Members
        /* TCPIP Networking stuff */
        NetworkStream network;
        TcpClient client;
        BinaryWriter writer;
        BinaryReader reader;

        public bool ShuttingDown;

        Queue WriteQ;
        Queue ReadQ;

        private string message = "";

        byte[] blength = new byte[2];
        byte[] data = new byte[2048];
        byte[] ddata = new byte[2048];

        private string IP;
        private int Port;
        #endregion

        #region Public Members
        public string StatusString;
        public int BytesTransmitted;
        public int BytesReceived;
        public int PacketsSent;
        public int PacketsReceived;
        public int EndReceived;

        /* current length as we read from the tcp stream for the data portion */
        int length;
        /* Are we connected to the Base Station */
        public bool Connected;
        #endregion //public members

        /* constructor for TCPIP Connection. Takes an ip address and a port number */
        public TCPIP(string ip, int port)
        {

            ShuttingDown = false;

            IP = ip;
            Port = port;
            WriteQ = new Queue();
            WriteQ.Clear();
            ReadQ = new Queue();
            ReadQ.Clear();
        }

        /* finalizer */
        ~TCPIP()
        {
            Close();
        }


        /* Open the TCP connection */
        public bool Open(uint devnum)
        {
            // devnum is not used. The result is Connect's, so a failed connection reads as one.
            return Connect();
        }


        /// <summary>
        /// ShuttingDown is set even when never connected. Connected is cleared before the streams
        /// close, and the writer, reader, stream and client close in that order.
        /// </summary>
        public void Close()
        {
            ShuttingDown = true;

            if (Connected)
            {
                Connected = false;
                writer.Close();
                reader.Close();
                network.Close();
                client.Close();
            }
        }


        /// <summary>
        /// Returns false both when already connected and when connecting throws, and any exception
        /// is swallowed. Byte counters reset only on a successful connect.
        /// </summary>
        public bool Connect()
        {
            if (!Connected)
            {
                try
                {
                    client = new TcpClient();
                    client.Connect(IP, Port);

                    network = client.GetStream();

                    writer = new BinaryWriter(network);
                    reader = new BinaryReader(network);
                    Connected = true;

                    BytesTransmitted = 0;
                    BytesReceived = 0;
                    return true;
                }
                catch (Exception)
                {

                }
                /* connection failed */
                return false;

            }
            else
            {
                return false;
            }
        }

        public int Read(ref byte[] buffer, uint maxlen)
        {
            // Requires a successful Connect. It may return fewer bytes than maxlen, and throws once
            // the stream has ended.
            int n = reader.Read(buffer,0, (int)maxlen);
            if (n == 0) throw new EndOfStreamException();
            return n;
        }

        public int Write(byte[] b, uint length)
        {
            writer.Write(b, 0, (int)length);
            // Always 0, not the number of bytes written.
            return 0;
        }

        public event RecordEventHandler NewRecord;

        protected virtual void OnNewRecord(RecordEventArgs e)
        {
            NewRecord(this, e);
        }
    }
}
