/*
 * Persists typed values under a per-user registry subkey named by ProductName. Save writes values
 * and creates the subkey if it is missing. Restore reads values back with caller-supplied
 * defaults. Each class holds its open key in a static field that its Open, Value and Close share,
 * so Value may only run between Open and Close; Write and Read do that sequence for one value.
 * Results are status codes: 0 means success and -1 means the key could not be opened or created,
 * except that Read returns the default instead.
 */
using System;
using Microsoft.Win32;

namespace Evrafen.Registry {
    internal static class Save {
        static string ProductName = "EVRAFEN NorriLix";

        /// <summary>
        /// One handle shared by every caller of this class; it is set by Open and used by Value and
        /// Close.
        /// </summary>
        static RegistryKey rk;

        public static short Open() {
            // Opens the subkey writable; a null result means it does not exist yet, so it is
            // created below.
            rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductName, true);
            if (rk == null)
            {
                rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ProductName);
                if (rk == null)
                {
                    // rk is left null here, so Value and Close must not follow a failed Open.
                    return (-1);
                }
            }

            return (0);
        }

        public static void Close() {
            rk.Close();
        }

        /// <summary>
        /// SetValue called without a kind stores types other than int and string, such as this
        /// short, as their text (REG_SZ); Restore's Convert calls parse the text back.
        /// </summary>
        public static short Value(string name, short value) {
            rk.SetValue(name, value);
            return (0);
        }

        public static short Value(string name, ushort value) {
            rk.SetValue(name, value);
            return (0);
        }

        public static short Value(string name, uint value) {
            rk.SetValue(name, value);
            return (0);
        }

        public static short Value(string name, int value) {
            // The int is stored as a 64-bit QWord; Restore's int Value narrows it back with
            // Convert.ToInt32.
            rk.SetValue(name, value, RegistryValueKind.QWord);
            return (0);
        }

        public static short Value(string name, string value) {
            rk.SetValue(name, value);
            return (0);
        }

        /// <summary>
        /// Opens, stores one value and closes, so each call is a separate registry round trip;
        /// returns -1 without writing when Open fails.
        /// </summary>
        public static short Write(string name, short value) {
            if (Open() == 0) {
                Value(name, value);
                Close();
                return (0);
            }
            return (-1);
        }

        public static short Write(string name, ushort value) {
            if (Open() == 0) {
                Value(name, value);
                Close();
                return (0);
            }
            return (-1);
        }

        public static short Write(string name, uint value) {
            if (Open() == 0) {
                Value(name, value);
                Close();
                return (0);
            }
            return (-1);
        }

        public static short Write(string name, int value) {
            if (Open() == 0) {
                Value(name, value);
                Close();
                return (0);
            }
            return (-1);
        }

        public static short Write(string name, string value) {
            if (Open() == 0) {
                Value(name, value);
                Close();
                return (0);
            }
            return (-1);
        }
    }
}

namespace Evrafen.Registry {
    internal static class Restore {
        static string ProductName = "EVRAFEN NorriLix";

        static RegistryKey rk;

        public static short Open() {
            // Opened read-only and never created, so a missing subkey makes Read fall back to its
            // default.
            rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductName, false);
            if (rk == null) {
                return (-1);
            }

            return (0);
        }

        public static void Close() {
            rk.Close();
        }

        public static short Value(string name, short def) {
            // GetValue yields def when the name is absent; a stored value outside the short range,
            // or text that is not a number, makes Convert throw.
            return (Convert.ToInt16(rk.GetValue(name, def)));
        }

        public static ushort Value(string name, ushort def) {
            return (Convert.ToUInt16(rk.GetValue(name, def)));
        }

        public static uint Value(string name, uint def) {
            return (Convert.ToUInt32(rk.GetValue(name, def)));
        }

        public static int Value(string name, int def) {
            return (Convert.ToInt32(rk.GetValue(name, def)));
        }

        public static string Value(string name, string value) {
            // The cast needs the stored value to be a string, or absent so that the default comes
            // back.
            return ((string)rk.GetValue(name, value));
        }

        public static short Read(string name, short value) {
            // Starts at the default so that a missing subkey returns it unchanged.
            short retVal = value;

            if (Open() == 0) {
                retVal = Value(name, value);
                Close();
            }

            return (retVal);
        }

        public static ushort Read(string name, ushort value) {
            ushort retVal = value;

            if (Open() == 0) {
                retVal = Value(name, value);
                Close();
            }

            return (retVal);
        }

        public static uint Read(string name, uint value) {
            uint retVal = value;

            if (Open() == 0) {
                retVal = Value(name, value);
                Close();
            }

            return (retVal);
        }

        public static int Read(string name, int value) {
            int retVal = value;

            if (Open() == 0) {
                retVal = Value(name, value);
                Close();
            }

            return (retVal);
        }

        public static string Read(string name, string value) {
            string retVal = value;

            if (Open() == 0) {
                retVal = Value(name, value);
                Close();
            }

            return (retVal);
        }
    }
}
