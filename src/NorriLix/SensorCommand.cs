/*
 * Parses a binary list of sensor records into Sensor objects, wires each sensor's measure and
 * detect events to this class, and connects each one as it is added. Those events are raised again
 * with this object as the sender, and the index getters read fields of the current list. LoadList
 * builds unconnected placeholder entries instead.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace NorriLix
{
    public class SensorCommand
    {
        private int Count;

        public event MeasureDataHandler OnMeasureData;
        public event DetectDataHandler OnDetectData;

        private List<Sensor> SensorList = new List<Sensor>();

        public SensorCommand()
        {
        }

        /// <summary>
        /// Layout: a 2-byte count, then per record a 2-byte station number, a 4-byte address, 6 MAC
        /// bytes, a 2-byte name length and name, and a 2-byte description length and description,
        /// all read in machine byte order. Only min(len, data.Length) bytes are read, and the list
        /// is always replaced.
        /// </summary>
        public void Load(byte[] data, int len)
        {
            string ip = "";
            string mac = "";
            string name = "";
            string desc = "";

            SensorList.Clear();

            short stno;

            int l;
            UInt32 addr=0;
            UInt16 t;
            int end = Math.Min(len, data.Length);
            if (end < 2) return;
            Count = BitConverter.ToUInt16(data, 0);
            l = 2;

            for (short i = 0; i < Count; i++)
            {
                // The fixed part of a record is 14 bytes. A record too short to hold it, or its
                // name or description, ends the loop, and the sensors already parsed are kept.
                if (end - l < 14) break;

                stno = BitConverter.ToInt16(data, l); l += 2;
                addr = BitConverter.ToUInt32(data, l); l += 4;

                ip = new IPAddress(addr).ToString();

                mac = data[l].ToString("X02"); l++;
                mac += "-";
                mac += data[l].ToString("X02"); l++;
                mac += "-";
                mac += data[l].ToString("X02"); l++;
                mac += "-";
                mac += data[l].ToString("X02"); l++;
                mac += "-";
                mac += data[l].ToString("X02"); l++;
                mac += "-";
                mac += data[l].ToString("X02"); l++;

                t = BitConverter.ToUInt16(data, l); l += 2;

                // The name must fit together with the 2-byte description length that follows it. A
                // record with name "AB" and description "XYZ" takes 14 + 2 + 2 + 3 = 21 bytes.
                if (end - l < t + 2) break;

                name = System.Text.Encoding.ASCII.GetString(data, l, t); l += t;

                t = BitConverter.ToUInt16(data, l); l += 2;

                if (end - l < t) break;

                desc = System.Text.Encoding.ASCII.GetString(data, l, t); l += t;

                Sensor s = new Sensor(stno, ip, mac, name, desc);
                s.OnMeasureData += new MeasureDataHandler(s_OnMeasureData);
                s.OnDetectData += new DetectDataHandler(s_OnDetectData);

                SensorList.Add(s);
                s.Connect();
            }
        }

        /// <summary>
        /// Placeholder sensors get no event handlers and are never connected, so they raise nothing
        /// through this class.
        /// </summary>
        public void LoadList(int count)
        {
            string ip ="";
            string mac ="";
            string name ="";
            string desc ="";

            SensorList.Clear();

            Sensor s;

            for (short i = 0; i < count; i++)
            {
                ip = "0.0.0.0";
                mac = "00-00-00-00-00-00";
                name = "BETA1";
                desc = "FILLER";

                s = new Sensor(i, ip, mac, name, desc);
                SensorList.Add(s);
            }
        }
        void s_OnMeasureData(object sender, MeasureData md)
        {
            NewMeasureData(md);
        }

        void s_OnDetectData(object sender, DetectData dd)
        {
            NewDetectData(dd);
        }

        protected virtual void NewMeasureData(MeasureData d)
        {
            if (OnMeasureData != null) OnMeasureData(this, d);
        }

        protected virtual void NewDetectData(DetectData d)
        {
            if (OnDetectData != null) OnDetectData(this, d);
        }
        public int GetCount()
        {
            return SensorList.Count;
        }
        public string GetName(int index)
        {
            return SensorList[index].name;
        }

        public string GetDesc(int index)
        {
            return SensorList[index].desc;
        }
       
        public string GetAddress(int index)
        {
            return SensorList[index].mac;
        }
       
        public string GetIp(int index)
        {
            return SensorList[index].ip;
        }
        /// <summary>
        /// Each sensor is disconnected but stays in the list, so the getters still work afterward.
        /// </summary>
        public void Shutdown()
        {
            foreach(Sensor s in SensorList)
            {
                s.Disconnect();
            }
        }
    }
}
