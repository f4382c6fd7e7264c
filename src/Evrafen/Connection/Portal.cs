/*
 * Runs a framed, two-threaded link over an IConnection. Connect opens the link and starts two
 * threads: a receive thread that feeds every byte read to the IParser and raises NewRecord for
 * each finished record, and a send thread that drains WriteQ. Write frames the caller's buffer
 * with the parser and queues a copy of the result. Both threads poll every 10 ms, an exception in
 * either one sets Connected false, and both stop once Close sets ShuttingDown.
 */
using System;
using System.Threading;

namespace Evrafen.Connection
{
	public interface IConnection
	{
		bool Open(uint devnum);
		void Close();
		int Read(ref byte[] buffer,uint maxlen);
		int Write(byte[] buffer,uint length);

	}
	public interface IParser
	{
		byte RecordID{ set; get;}
		uint RecordLength {set; get;}
		byte[] RecordData{set; get;}
		byte[] RecordOut{set; get;}
		uint RecordOutLength{set; get;}

		void Reset();
		int Process(byte data);
		bool RecordComplete();
		void Format(byte[] inrec, uint inlen);
	}

	public delegate void RecordEventHandler(object sender, RecordEventArgs e);

	public class Portal
	{

		public const int MAX_BUFFER = 8192;
		Thread ReceiveThread;
		Thread SendThread;
		public bool ShuttingDown = false;
		System.Collections.Queue WriteQ;
		System.Collections.Queue ReadQ;

		public string StatusString;
		public int bytesTransmitted;
		public int bytesReceived;
		public int PacketsSent;
		public int PacketsReceived;
		public int EndReceived;
		int length = 0;
		public bool Connected = false;

		private byte[] blength = new byte[2];
		byte[] data = new byte[MAX_BUFFER];
		byte[] ddata = new byte[MAX_BUFFER];

		IParser Parser;
		IConnection Connection;

		public string SerialNumber = "";

		public Portal(IParser parser,IConnection connection)
		{
			ShuttingDown = false;
			// Write enqueues on the caller's thread while Send dequeues on its own.
			WriteQ = System.Collections.Queue.Synchronized(new System.Collections.Queue());
			WriteQ.Clear();
			ReadQ = new System.Collections.Queue();
			ReadQ.Clear();
			this.Parser = parser;
			this.Connection = connection;
		}

		~Portal()
		{
			Close();
		}

		/// <summary>
		/// Setting ShuttingDown ends both thread loops, and only the constructor sets it false
		/// again.
		/// </summary>
		public void Close()
		{
			ShuttingDown = true;
			if(Connected == true)
			{
				Connected = false;
				Connection.Close();
			}
		}

		public bool Connect(uint devnum)
		{
			// A Portal that is already connected returns true without starting a second pair of
			// threads. An exception from Open is reported as false.
			if(Connected == false)
			{
				try
				{
					if(Connection.Open(devnum) == true)
					{
						Connected = true;
						StatusString = "Connected";
						//start on threads
						ReceiveThread = new Thread(new ThreadStart(Receive));
						ReceiveThread.Start();
						SendThread = new Thread(new ThreadStart(Send));
						SendThread.Start();

						// The byte counters restart after each successful connection.
						bytesTransmitted = 0;
						bytesReceived = 0;
						return true;
					}
					else
					{
						return false;
					}
				}

				catch(Exception)
				{
					return false;
				}
			}
			else
				return true;
		}

		public void Receive()
		{
			//continuously read stuff...put it together 
			int bytes = 0;
			//read in here
			byte[] buf = new byte[MAX_BUFFER];

			RecordEventArgs e = null;
			bool complete = false;
			Parser.Reset();

			while(ShuttingDown == false)
			{
				if(Connected == true)
				{
					try
					{
						// Only the first bytes entries of buf are parsed. A failed read marks the
						// link closed, as a failed write does, and the loop then idles.
						bytes = Connection.Read(ref buf, MAX_BUFFER);

						if(bytes != -1)
						{
							for(int i = 0; i < bytes; i++)
							{
								Parser.Process(buf[i]);
								complete = Parser.RecordComplete();
								if(complete == true)
								{
									//create event to tell apps new record is in
									e = new RecordEventArgs(Parser.RecordID,Parser.RecordData, Parser.RecordLength);
									// NewRecord handlers run on this receive thread, and any
									// exception they throw is caught below and treated as a
									// disconnect.
									if(ShuttingDown == false)
										OnNewRecord(e);
									// Without this Reset the parser would stay COMPLETE and ignore
									// every later byte. The event args already hold their own
									// copy, so clearing RecordData does not change what
									// subscribers received.
									Parser.Reset();
								}
							}
						}
						else
							Thread.Sleep(10);
					}
					catch(Exception)
					{
						StatusString = "NorriLix Has Disconnected.";
						Connected = false;
						Connection.Close();
					}
				}
				else
					Thread.Sleep(10);
			} //end of shutdown
		}

		public void Write(byte[] b, uint length)
		{
			Parser.Format(b, length);
			WriteQueue(Parser.RecordOut, Parser.RecordOutLength);
		}

		private void WriteQueue(byte[] b, uint len)
		{
			// The bytes are copied because the next Format call overwrites RecordOut while this
			// frame may still be waiting in the queue.
			byte[] newbuf = new byte[len];
			Buffer.BlockCopy(b, 0, newbuf,0,(int)len);
			WriteQ.Enqueue(newbuf);
		}

		public void Send()
		{
			while(ShuttingDown == false)
			{
				if(Connected == true && WriteQ.Count != 0)
				{
					// Each pass writes one queued frame. The loop sleeps only when the queue is
					// empty or the link is down.
					byte[] wdata = (byte[])WriteQ.Dequeue();
					length = wdata.Length;
					try
					{
						Connection.Write(wdata,(uint)length);
						bytesTransmitted += length;
						PacketsSent ++;
					}
					catch(Exception)
					{
						StatusString = "NorriLix Has Disconnected.";
						Connected = false;
						Connection.Close();
					}
				}
				else
					Thread.Sleep(10);
			}
		}

		public event RecordEventHandler NewRecord;

		protected virtual void OnNewRecord(RecordEventArgs e)
		{
			if(NewRecord != null)
				NewRecord(this, e);
		}

	}
}
