/*
 * Static, process-wide copy of the EVRAFENParser framing. It has the same state machine, checksum
 * and output format, but a single shared set of fields, so every caller shares one record in
 * progress and one output buffer.
 */
namespace Evrafen
{
	internal static class Parser
	{
		const int START = 1;
		const int TRIGGER1 = 2;
		const int TRIGGER2 = 3;
		const int ID_EXCEPTION = 4;
		const int ID = 5;
		const int ENDTRIGGER1 = 6;
		const int COMPLETE = 7;

		const int MAXRECLEN = 8192;

		static int RecordState = START;
		public static uint RecordLength = 0;
		public static byte RecordID = 0;
		public static byte[] RecordData = new byte[MAXRECLEN];

		public static uint RecordOutLength = 0;
		public static byte[] RecordOut = new byte[MAXRECLEN];

		public static void Reset()
		{
			RecordState = START;
			RecordLength = 0;

			for(short i = 0; i < MAXRECLEN; i++)
			{
				RecordData[i] = 0;
			}
		}

		public static int Process(byte data)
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
						RecordData[RecordLength++] = data;
						if(RecordLength == MAXRECLEN)
						{
							//error
							RecordState = START;
						}
					}
					break;

				case ENDTRIGGER1:
					// After an 0x11, an 0x13 ends the frame and an 0x14 restores the literal 0x11.
					// Any other byte abandons the frame.
					if(data == 0x13)
					{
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

			// Every path back to START drops the partial record here, whether it came from a bad
			// sync byte, a full buffer or a failed checksum.
			if(RecordState == START)
				Reset();
			return 0;
		}

		static short Checksum()
		{
			byte chk = RecordID;
			short i;
			// RecordData ends with the checksum byte, so for a good frame the XOR over the ID and
			// all RecordLength bytes is zero.
			for(i = 0; i < RecordLength; i++)
			{
				chk = (byte)(chk ^ RecordData[i]);
			}

			if(chk != 0)
				return -1;

			return 0;
		}

		public static bool RecordComplete()
		{
			if(RecordState == COMPLETE)
				return true;
			return false;
		}

		static uint cs_count = 0;
		public static void Format(byte[] inrec, uint inlen)
		{
			//add sync and header
			//inlen already includes id
			byte cs = 0;
			uint rlen = 0;
			RecordOut[rlen++] = 0x11;
			RecordOut[rlen++] = 0x12;


			// inrec[0] is the record ID. For example, inrec {0x05, 0x11} with inlen 2 gives 11 12
			// 05 11 14, then the checksum 05^11 = 14, then 11 13, so RecordOutLength is 8.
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

			// The checksum byte is escaped like data so that a checksum of 0x11 cannot be read as
			// the start of the end marker.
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
