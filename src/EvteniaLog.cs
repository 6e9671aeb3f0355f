using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NorvoLix.Resources;

namespace NorvoLix
{
    /// <summary>
    /// The add-in's log, a file in the user's local application data. Info lines are written only
    /// in debug mode, which the machine setting debug = 1 turns on.
    /// </summary>
    internal static class EvteniaLog
    {
        private static readonly string LogFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evtenia", "NorvoLix.log");

        public static bool DebugMode
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evtenia\NorvoLix"))
                {
                    return key != null && 1.Equals(key.GetValue("debug"));
                }
            }
        }

        public static void Info(string message)
        {
            if (DebugMode)
            {
                Write("INFO", message);
            }
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        /// <summary>Logs the message and shows it to the user.</summary>
        public static void Popup(string message)
        {
            Write("POPUP", message);
            MessageBox.Show(message, PluginStrings.Evtenia_AddIn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static void Write(string level, string message)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            File.AppendAllText(LogFile, string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
        }
    }
}
