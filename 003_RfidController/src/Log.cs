/*
 * Appends timestamped text lines to one log file per day and deletes old daily files. The static
 * constructor prunes the default directory before the class is first used. AddLog names each file
 * from the current date, and DeleteLog reads that same date back from each name's first eight
 * characters.
 */
namespace RfidController
{
    using System;
    using System.IO;
    using System.Text;

    internal class Log
    {
        private const int LogSaveDays = 30;
        private const string LogPath = "./Log";

        static Log()
        {
            DeleteLog();
        }

        public static void DeleteLog(string LogPath)
        {
            if (Directory.Exists(LogPath))
            {
                DirectoryInfo info = new DirectoryInfo(LogPath);
                FileInfo[] files = info.GetFiles();
                foreach (FileInfo file in files)
                {
                    try
                    {
                        // Characters 0–3, 4–5 and 6–7 are read as year, month and day; a shorter
                        // or non-numeric name, or an impossible date, throws and the file is
                        // skipped.
                        DateTime time = new DateTime(Convert.ToInt32(file.Name.Substring(0, 4)), Convert.ToInt32(file.Name.Substring(4, 2)), Convert.ToInt32(file.Name.Substring(6, 2)));
                        // Deletes only files whose midnight date is strictly earlier than this
                        // moment minus thirty days.
                        if (DateTime.Compare(time, DateTime.Now.AddDays(-LogSaveDays)) < 0)
                        {
                            file.Delete();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static void DeleteLog()
        {
            DeleteLog(LogPath);
        }

        public static void AddLog(string path, string str)
        {
            // The yyyyMMdd name is the format DeleteLog parses back.
            string logFile = path + "/" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            string line = DateTime.Now + " --> " + str + "\r\n";
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // Append creates the file if it is missing.
                FileStream stream = new FileStream(logFile, FileMode.Append);
                byte[] bytes = new UTF8Encoding().GetBytes(line);
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
                stream.Close();
            }
            catch
            {
            }
        }

        public static void AddLog(string str)
        {
            AddLog(LogPath, str);
        }
    }
}
