/*
 * Holds application-wide state as static fields: the current and last view, detection counters,
 * band, output mode, alert values and login result. It also defines the constants those fields
 * take, plus helpers that turn the band and an access type into display text.
 */
namespace Evrafen
{
	public static class State
	{
		public const int STATE_NONE = 0;
		public const int STATE_REALTIME = 1;
		public const int STATE_STATISTICS = 2;
		public const int STATE_MESSAGE = 3;

		public const int VS_UNLOADED = 0;
		public const int VS_LOADED = 1;
		public const int VS_INVALID = 2;
		public const int VS_VALID = 3;

		/// <summary>
		/// Current and Last start at STATE_NONE and pair with the STATE_ constants. Validation
		/// pairs with the VS_ constants.
		/// </summary>
		public static int Current = STATE_NONE;
		public static int Last = STATE_NONE;

		public static int RegCount = 0;
		public static int TextCount = 0;
		public static int CallCount = 0;

		public static int CurrentBand = 0;
		public static int CurrentFrequency = 0;
		public static int LastDetectedFrequency = 0;

		public static int Validation = VS_UNLOADED;

		public static string ServerId = "";
		public static ushort SensorCount = 0;

		public static string output_mode_str = "N/A";
		public const byte OUTPUT_THRESHOLD = 0;
		public const byte OUTPUT_ALL = 1;
		private static byte _OutputMode = OUTPUT_ALL;

		public static byte Output
		{
			get{return _OutputMode;}
			// The setter keeps output_mode_str in step. Any value other than OUTPUT_THRESHOLD, not
			// only OUTPUT_ALL, shows "All Data".
			set
			{
				_OutputMode = value;

				if(_OutputMode == OUTPUT_THRESHOLD)
					output_mode_str = "> Threshold";
				else
				   output_mode_str = "All Data";
			}
		}

		public const byte AUTO_THRESHOLD_OFF = 0;
		public const byte AUTO_THRESHOLD_ON = 1;

		public static byte AlertId = 0xFF; //MSO_NONE
		public static ushort AlertFrequencyMHz = 0;
		public static ushort AlertValue = 0;
		public static ushort AlertThreshold = 0;

		public static byte AutoLevel = 0; // off

		public static string LoginUID = "";
		public const byte LOGIN_VALID =				0x00;
		public const byte LOGIN_INVALID_USERID =	0x80;
		public const byte LOGIN_INVALID_PASSWORD =	0x81;
		public const byte LOGIN_UNKNOWN_STATE =		0xFE;
		public const byte LOGIN_UNKNOWN_ERROR =		0xFF;

		public static byte LoginState = LOGIN_UNKNOWN_STATE;
		/// <summary>
		/// Holds one of the AccessType constants.
		/// </summary>
		public static int LoginType = AccessType.None;

		public const byte BAND_US = 0x00;
		public const byte BAND_EU = 0x01;
		public const byte BAND_AU = 0x02;
		public const byte UNKNOWN_BAND = 0xFF;

		public static byte Band = UNKNOWN_BAND;
		static string band_str = "Unknown";

		public static string GetBandStr()
		{
			// A Band value outside the four cases returns an empty string rather than "Unknown";
			// for example, 0x03 gives "".
			band_str = "";
			switch(Band)
			{
				case BAND_US: band_str = "U. S."; break;
				case BAND_EU: band_str = "Europe"; break;
				case BAND_AU: band_str = "Australia"; break;
				case UNKNOWN_BAND: band_str = "Unknown"; break;
			}
			return band_str;
		}


	}

	public static class AccessType
	{
		public static string GetString(int type)
		{
			string s = "";

			// Only 1 and 255 have names. 0 and every other value give an empty string.
			switch(type)
			{
				case AccessType.None: s = ""; break;
				case AccessType.Basic: s = "Basic"; break;
				case AccessType.Administrator: s = "Administrator"; break;
				default: s = ""; break;
			}

			return s;
		}
		public const int None = 0;
		public const int Basic = 1;
		public const int Administrator = 255;
	}
}
