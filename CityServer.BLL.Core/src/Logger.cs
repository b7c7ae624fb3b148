using System;
using System.Configuration;
using System.IO;

namespace CityServer.BLL.Core
{
    /// <summary>
    /// The trace log: one line per call, with its time, appended to the file that the appSettings
    /// key "TraceLogPath" names, or to App_Data/trace.log under the application's folder.
    /// </summary>
    public static class Logger
    {
        private static readonly object sync = new object();

        public static string LogPath
        {
            get
            {
                var path = ConfigurationManager.AppSettings["TraceLogPath"];
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "trace.log")
                    : path;
            }
        }

        public static void TraceLogST(string message)
        {
            try
            {
                var path = LogPath;
                lock (sync)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch
            {
                // tracing never stops the caller
            }
        }
    }
}
