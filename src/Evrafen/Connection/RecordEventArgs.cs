using System;

namespace Evrafen.Connection
{
	public class RecordEventArgs : System.EventArgs
	{
		byte id;
		byte[] data;
		uint length;

		/// <summary>
		/// Data is a copy of the first length bytes passed in, so it outlives the parser's buffer.
		/// </summary>
		public RecordEventArgs(byte id,byte[] data,uint length)
		{
			this.id = id;
			this.length = length;
			this.data = new byte[length];
			Buffer.BlockCopy(data, 0, this.data, 0, (int)length);
		}

		public int ID{get{return id;}}
		public uint Length{get{return length;}}
		public byte[] Data{get{return data;}}
	}
}
