/*
 * Exposes application settings as static properties backed by the registry Save and Restore
 * classes. Each getter reads its value from the registry on every access, passes the backing field
 * as the default, and stores the result back into the field. Each setter updates the field and
 * writes it at once. Detected and BandList are plain in-memory fields that are not persisted.
 */
using System.Collections.Generic;
using System.Windows.Forms;


using NorriLix;

namespace Evrafen {
    public static class Settings {
        //
        // SOUND SETTINGS
        //
        static int _Sound = 1;
        public static bool Sound {
            get {
                // Stored as an int; any nonzero value reads as true, and the field's initial 1
                // makes sound on when nothing is stored.
                _Sound = Evrafen.Registry.Restore.Read("Sound", _Sound);
                if (_Sound == 0) return false;
                return true;
            }
            set {
                if (value)
                    _Sound = 1;
                else
                    _Sound = 0;
                Evrafen.Registry.Save.Write("Sound", _Sound);
            }
        }

        //
        // BAND SETTINGS
        //
        static ushort _Band = 0;
        public static byte Band {
            get {
                // Stored as a ushort but returned as a byte, so a stored 300 reads back as 44.
                _Band = Evrafen.Registry.Restore.Read("Band", _Band);
                return (byte)_Band;
            }
            set {
                _Band = value;
                Evrafen.Registry.Save.Write("Band", _Band);
            }
        }

        //
        // THRESHOLD SETTINGS
        //
        static bool _AutoThreshold = true;
        public static bool AutoThreshold {
            get {
                // The literal 65535 selects the int overloads of Read and Write, so this setting
                // is kept as an int and the field is not used as the default; missing data gives
                // 65535, which means on.
                ushort temp = (ushort)Evrafen.Registry.Restore.Read("AutoThreshold", 65535);
                if (temp == 0)
                    _AutoThreshold = false;
                else
                    _AutoThreshold = true;

                return _AutoThreshold;
            }
            set {
                _AutoThreshold = value;

                if (_AutoThreshold)
                    Evrafen.Registry.Save.Write("AutoThreshold", 65535);
                else
                    Evrafen.Registry.Save.Write("AutoThreshold", 0);
            }
        }

        //
        // THRESHOLD SETTINGS
        //
        static ushort _ManualThreshold = 100;
        public static ushort ManualThreshold {
            get {
                _ManualThreshold = Evrafen.Registry.Restore.Read("ManualThreshold", _ManualThreshold);
                return _ManualThreshold;
            }
            set {
                _ManualThreshold = value;
                Evrafen.Registry.Save.Write("ManualThreshold", _ManualThreshold);
            }
        }

        //
        // OUTPUT MODE SETTINGS
        //
        static ushort _OutputMode = 0;
        public static byte OutputMode {
            get {
                // Read through the int overload with default 65535 although the setter writes a
                // ushort; the stored text parses either way. When nothing is stored, 65535 cast to
                // byte gives 255, not the field's 0.
                _OutputMode = (ushort)Evrafen.Registry.Restore.Read("OutputMode", 65535);
                return (byte)_OutputMode;
            }
            set {
                _OutputMode = value;
                Evrafen.Registry.Save.Write("OutputMode", _OutputMode);
            }
        }

        //
        // DROP THRESHOLD SETTINGS
        //
        static int _DropThreshold = 25;
        public static int DropThreshold {
            get {
                _DropThreshold = Evrafen.Registry.Restore.Read("DropThreshold", _DropThreshold);
                return _DropThreshold;
            }
            set {
                _DropThreshold = value;
                Evrafen.Registry.Save.Write("DropThreshold", _DropThreshold);
            }
        }

        //
        // NETWORK SETTINGS
        //
        public static bool Detected = false;

        /// <summary>
        /// Defaults used until a value has been stored under IpAddress or Port.
        /// </summary>
        static string _IpAddress = "127.0.0.1";
        static int _Port = 10001;

        public static string IpAddress {
            get {
                _IpAddress = Evrafen.Registry.Restore.Read("IpAddress", _IpAddress);
                return _IpAddress;
            }
            set {
                _IpAddress = value;
                Evrafen.Registry.Save.Write("IpAddress", _IpAddress);
            }
        }

        public static int Port {
            get {
                _Port = Evrafen.Registry.Restore.Read("Port", _Port);
                return _Port;
            }
            set {
                _Port = value;
                Evrafen.Registry.Save.Write("Port", _Port);
            }
        }

        /// <summary>
        /// Its backing field is declared below the property; static initialization still sets it to
        /// 0 before any access.
        /// </summary>
        public static int SensorCount {
            get {
                _SensorCount = Evrafen.Registry.Restore.Read("SensorCount", _SensorCount);
                return _SensorCount;
            }
            set {
                _SensorCount = value;
                Evrafen.Registry.Save.Write("SensorCount", _SensorCount);
            }
        }

        static int _SensorCount = 0;

        /// <summary>
        /// Kept only in memory; the registry is never touched for it.
        /// </summary>
        public static List<BandItem> BandList = new List<BandItem>();
    }
}
