using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace lib
{
    /// <summary>
    /// Static helpers that append timestamped lines to the log files under LOGS_FOLDER. The first
    /// use of Log triggers the Paths static constructor, so the folder exists before any write.
    /// </summary>
    public class Log
    {
        public static FileInfo outputLogFileInfo = new FileInfo(Paths.LOGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "outputLog.jsd");
        public static FileInfo activityLogFileInfo = new FileInfo(Paths.LOGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "activityLog.jsd");
        public static FileInfo debugLogFileInfo = new FileInfo(Paths.LOGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "debugLog.jsd");

        /// <summary>
        /// Constructor to create a new object for Log class
        /// </summary>
        public Log()
        {
        }

        /// <summary>
        /// This static method writes a message along with the date into the log file 
        /// specified as the parameter.
        /// </summary>
        /// <param name="log">
        /// The log parameter passed is of type FileInfo. 
        /// It is the file into which the string s will be logged.
        /// The static variables availale in Log class should only be passed into this 
        /// method.
        /// </param>
        /// <param name="s">The string that is to be logged.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void log(FileInfo log, String s)
        {
            // Blank or whitespace-only messages are dropped. A null message throws here, before
            // the try, so callers must not pass null.
            if (s.Trim().Equals(""))
            {
                return;
            }
            if (s.Trim().Equals(Paths.line))
            {
                return;
            }
            try
            {
                String nl = Paths.line;
                String space = "     ";
                // Example: "12/03/2020 10:15:00     Task started" plus a newline. The date format
                // follows the current culture.
                s = GetDateString() + space + s + nl;
                bool logged = false;
                int attempts = 0;
                int maxAttempts = 20;
                // Up to 20 attempts with a 100 ms pause after each failure, about 2 seconds in
                // all, to wait out a file locked by another process.
                while (!logged && attempts < maxAttempts)
                {
                    attempts++;
                    try
                    {
                        FileStream outputFile = new FileStream(log.FullName, FileMode.Append);
                        StreamWriter writer = new StreamWriter(outputFile);
                        writer.Write(s);
                        writer.Close();
                        outputFile.Close();
                        logged = true;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(100);
                        // On the final failure the loss is recorded in the debug log, unless the
                        // debug log is the locked file itself.
                        if (attempts == maxAttempts && !log.FullName.Equals(debugLogFileInfo.FullName))
                        {
                            Log.log(debugLogFileInfo, "Failed to log.. attempts == " + Convert.ToString(maxAttempts));
                            Log.log(debugLogFileInfo, "Failed to log string: " + s);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.debug(e);
            }
        }

        /// <summary>
        /// This method prints the exception and the message for the exception. It will
        /// include the date and time on which the exception was caught and also the stack
        /// trace for the same.
        /// </summary>
        /// <param name="e">The exception that is to be logged into the debug log</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void debug(Exception e)
        {
            try
            {
                String nl = Paths.line;
                // The entry spans several lines: timestamp, message, stack trace. StackTrace is
                // null for an exception that was never thrown, which yields an empty line.
                String s = GetDateString() + nl + e.Message + nl + e.StackTrace + nl;

                bool logged = false;
                int attempts = 0;
                int maxAttempts = 20;
                while (!logged && attempts < maxAttempts)
                {
                    attempts++;
                    try
                    {
                        FileStream outputFile = new FileStream(debugLogFileInfo.FullName, FileMode.Append);
                        StreamWriter writer = new StreamWriter(outputFile);
                        writer.Write(s);
                        writer.Close();
                        outputFile.Close();
                        logged = true;
                    }
                    catch (Exception)
                    {
                        // After 20 failed attempts the entry is dropped without any other record.
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception e2)
            {
                // This runs only if building the entry itself fails, for example when e is null,
                // which then throws again inside log.
                Log.log(debugLogFileInfo, e2.StackTrace);
            }
        }

        /// <summary>
        /// This is the method called by both log and debug methods. It returns the
        /// date and time formatted in the log file.
        /// </summary>
        /// <returns>
        /// The date and time when the log or debug message is to be logged.
        /// </returns>
        private static String GetDateString()
        {
            return DateTime.Now.ToString();
        }

    }
}
