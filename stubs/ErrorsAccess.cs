// Replacement for the host's error log: each exception is appended to ErrorLog.txt in the
// program's folder.
namespace DORTATEC
{
    using System;
    using System.IO;

    public static class ErrorsAccess
    {
        public static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");

        public static void Write(Exception ex)
        {
            File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
    }
}
