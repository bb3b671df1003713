using System;
using System.IO;

namespace SDDLib
{
    public class Logwriter
    {
        /// <summary>
        /// Appends the date, the time and the entry to the log in the working folder.
        /// </summary>
        public static void writeEntry(string entry)
        {
            File.AppendAllText("sdclienttools.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + entry + Environment.NewLine);
        }
    }
}
