/*
 * Connects to one sensor by IP address through a Portal and turns its measure records into events.
 * Each record with ID 0x05 becomes a MeasureData raised through OnMeasureData. A run of readings
 * at or above their threshold is timed, and at the first reading below the threshold it is
 * reported once through OnDetectData and counted into CallCount, TextCount or RegCount by its
 * duration. All of this runs on the Portal's receive thread.
 */
using System;
using Evrafen;
using Evrafen.Connection;

namespace NorriLix
{
	public class Sensor
	{
		public short id = -1;
		public string ip = "";
		public string mac = "";
		public string name = "";
		public string desc = "";
		public string sn = "";
		public string fw = "";

		public const byte ID_MEASURE = 0x05;

		TCPIP tcpip;

		EVRAFENParser bparser = new EVRAFENParser();
		Portal Port;

		bool Detecting;
		bool Detected;
		DateTime DetectStart;
		ushort LastDetectedFrequency;
		int CallCount;
		int TextCount;
		int RegCount;

		public Sensor(short id,string ip, string mac, string name, string desc)
		{
			this.id = id;
			this.ip = ip;
			this.mac = mac;
			this.name = name;
			this.desc = desc;
		}

		public bool Connect()
		{
			// Each call builds a fresh TCPIP link and Portal but reuses the same parser instance.
			tcpip = new TCPIP(ip, Settings.Port);
			Port = new Portal(bparser, tcpip);
			Port.NewRecord += new RecordEventHandler(Port_NewRecord);
			return Port.Connect(0);
		}

		/// <summary>
		/// Runs on the Portal's receive thread. A measure record holds the frequency in MHz, the
		/// reading and the threshold, as three UInt16.
		/// </summary>
		private void Port_NewRecord(object sender, RecordEventArgs e)
		{
			if(e.ID != ID_MEASURE)
				return;
			MeasureData md = new MeasureData();
			// Values are read in the machine's byte order. Any exception here reaches the catch in
			// Portal.Receive, which marks the link disconnected.
			md.frequency = BitConverter.ToUInt16(e.Data, 0);
			md.reading = BitConverter.ToUInt16(e.Data, 2);
			md.threshold = BitConverter.ToUInt16(e.Data, 4);
			WHound_OnMeasureData(this, md);
		}

		public void Disconnect()
		{
			if(Port != null)
				Port.Close();
		}

		private void WHound_OnMeasureData(object sender, MeasureData md)
		{
			md.id = id;
			md.address = mac;
			this.NewMeasureData(md);

			//check for detection
			if(md.reading >= md.threshold)
			{
				Detected = true;
				LastDetectedFrequency = md.frequency;
			}
			else
				Detected = false;

			DetectionCheck(md.threshold);
		}

		private void DetectionCheck(double threshold)
		{
			if(Detected == true)
			{
				if(Detecting == false)
				{
					// Timing starts only at the first reading of a run. Later readings at or above
					// the threshold just update LastDetectedFrequency.
					DetectStart = System.DateTime.Now;
					Detecting = true;
				}
			}
			else
			{
				if(Detecting == true) //no longer detecting
				{
					TimeSpan ts = System.DateTime.Now - DetectStart;

					DetectData dd = new DetectData();
					dd.id = id;
					dd.address = mac;
					dd.frequency = LastDetectedFrequency;
					// The threshold reported is the one carried by the reading that ended the run.
					dd.threshold = threshold;

					// For example, a 3 s run counts as a text, a run of exactly 4 s also counts as
					// a text, and a 1.5 s run counts as a reg.
					if(ts.TotalSeconds > 4)
						CallCount++;
					else if(ts.TotalSeconds >= 2)
						TextCount++;
					else
						RegCount++;

					NewDetectData(dd);
					Detecting = false;
				}
			}
		}

		//Event to registered object
		public event MeasureDataHandler OnMeasureData;

		//external method to post data to app
		protected virtual void NewMeasureData(MeasureData d)
		{
			if(OnMeasureData != null)
				OnMeasureData(this,d);
		}
	
		//Event to registered object
		public event DetectDataHandler OnDetectData;

		//external method to post data to app
		protected virtual void NewDetectData(DetectData d)
		{
			if(OnDetectData != null)
				OnDetectData(this, d);
		}
	}
}
