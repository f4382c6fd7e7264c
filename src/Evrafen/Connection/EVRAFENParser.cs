/*
 * Frames records for a byte link and rebuilds them from a received byte stream. Format wraps an
 * ID-plus-payload buffer between 0x11 0x12 and 0x11 0x13, sends each literal 0x11 as 0x11 0x14,
 * appends an XOR checksum and leaves the result in RecordOut. Process takes one received byte at a
 * time and steps through the state constants below. Once RecordComplete reports true, RecordID and
 * the first RecordLength bytes of RecordData hold the record, and the caller must call Reset
 * before the next record can be parsed.
 */
namespace Evrafen.Connection
{
	public class EVRAFENParser : IParser
	{
		const int START = 1;
		const int TRIGGER1 = 2;
		const int TRIGGER2 = 3;
		const int ID_EXCEPTION = 4;
		const int ID = 5;
		const int ENDTRIGGER1 = 6;
		const int COMPLETE = 7;

		const int MAXRECLEN = 8192;

		/// <summary>
		/// Only Process advances this. START through ENDTRIGGER1 track the sync, ID, payload and
		/// end markers, and COMPLETE holds until Reset is called.
		/// </summary>
		int RecordState = START;
		private byte _RecordID;
		private uint _RecordLength;
		private uint _RecordOutLength;

		uint cs_count = 0;
		public byte[] _RecordData = new byte[MAXRECLEN];
		public byte[] _RecordOut = new byte[MAXRECLEN];

		public byte RecordID {set{_RecordID = value;}get{return _RecordID;} }
		public uint RecordLength{set{_RecordLength = value;}get{return _RecordLength;}}
		public uint RecordOutLength{set{_RecordOutLength = value;}get{return _RecordOutLength;}}
		public byte[] RecordData{set{_RecordData = value;}get{return _RecordData;}}
		public byte[] RecordOut{set{_RecordOut = value;}get{return _RecordOut;}}

		public EVRAFENParser()
		{
			Reset();
		}

		public void Reset()
		{
			RecordState = START;
			RecordLength = 0;

			for(short i = 0; i < MAXRECLEN; i++)
			{
				RecordData[i] = 0;
			}
		}

		public int Process(byte data)
		{
			switch(RecordState)
			{
				case START:
					if(data == 0x11)
						RecordState = TRIGGER1;
					break;

				case TRIGGER1:
					if(data == 0x12)
						RecordState = TRIGGER2;
					else
						RecordState = START;
					break;

				case TRIGGER2:
					RecordID = data;
					// An ID of 0x11 arrives escaped, so the next byte must be the 0x14 that
					// completes it.
					if(RecordID == 0x11)
						RecordState = ID_EXCEPTION;
					else
						RecordState = ID;
					break;

				case ID_EXCEPTION:
					if(data == 0x14)
						RecordState = ID;
					else
						RecordState = START;
					break;

				case ID:
					if(data == 0x11)
						RecordState = ENDTRIGGER1;
					else
					{
						// RecordData also keeps the trailing checksum byte, so RecordLength counts
						// it.
						RecordData[RecordLength++] = data;
						if(RecordLength == MAXRECLEN)
						{
							//error
							RecordState = START;
						}
					}
					break;

				case ENDTRIGGER1:
					if(data == 0x13)
					{
						// The record is marked complete first and then undone if the XOR of ID,
						// payload and checksum is not zero. The failed frame falls back to START,
						// and the Reset below discards it.
						RecordState = COMPLETE;

						//compute the checksum
						if(Checksum() != 0)
						{
							RecordState = START;
						}
					}
					else if(data == 0x14)
					{
						RecordState = ID;
						RecordData[RecordLength++] = 0x11;
						if(RecordLength == MAXRECLEN)
						{
							//error
							RecordState = START;
						}
					}
					else
					{
						RecordState = START;
					}
					
					break;

				case COMPLETE:
					break;
			}

			if(RecordState == START)
				Reset();
			return 0;
		}

		short Checksum()
		{
			byte chk = RecordID;
			short i;
			for(i = 0; i < RecordLength; i++)
			{
				chk = (byte)(chk ^ RecordData[i]);
			}

			if(chk != 0)
				return -1;

			return 0;
		}

		public bool RecordComplete()
		{
			if(RecordState == COMPLETE)
				return true;
			return false;
		}

		public void Format(byte[] inrec, uint inlen)
		{
			//add sync and header
			//inlen already includes id
			byte cs = 0;
			uint rlen = 0;
			RecordOut[rlen++] = 0x11;
			RecordOut[rlen++] = 0x12;


			for(uint i = 0; i < inlen; i++)
			{
				if(inrec[i] == 0x11)
				{
					RecordOut[rlen++] = 0x11;
					RecordOut[rlen++] = 0x14;
				}
				else
					RecordOut[rlen++] = inrec[i];

				cs = (byte)(cs ^ inrec[i]);
			}

			if(cs == 0x11)
			{
				RecordOut[rlen++] = 0x11;
				RecordOut[rlen++] = 0x14;
			}
			else
				RecordOut[rlen++] = cs;

			RecordOut[rlen++] = 0x11;
			RecordOut[rlen++] = 0x13;

			RecordOutLength = rlen;
		}
	}
}
