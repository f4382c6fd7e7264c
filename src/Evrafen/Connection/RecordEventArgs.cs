using System;

namespace Evrafen.Connection
{
	public class RecordEventArgs : System.EventArgs
	{
		byte id;
		byte[] data;
		uint length;

		/// <summary>
		/// Data refers to the array passed in, not a copy, so later writes to it show through.
		/// </summary>
		public RecordEventArgs(byte id,byte[] data,uint length)
		{
			this.id = id;
			this.length = length;
			this.data = new byte[length];
			this.data = data;
		}

		public int ID{get{return id;}}
		public uint Length{get{return length;}}
		public byte[] Data{get{return data;}}
	}
}
