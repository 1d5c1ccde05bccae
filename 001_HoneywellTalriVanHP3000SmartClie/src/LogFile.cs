using System;
using System.IO;
using System.Net;
using System.Text;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// Appends log entries to a file. With XHTML_Plain the file is an XHTML page that a browser shows;
    /// entries below the level given to the constructor are skipped. Writing never throws.
    /// </summary>
    public class LogFile
    {
        public enum LogType { TXT, XHTML_Plain }

        /// <summary>Levels in rising order; All lets every entry through.</summary>
        public enum LogLevel { All, DEBUG, INFO, Information, Error, SEVERE, MessageBox }

        private readonly string _path;
        private readonly LogType _type;
        private readonly LogLevel _level;
        private static readonly object _sync = new object();

        public LogFile(string filename, bool append, LogType type, LogLevel level)
        {
            _path = filename;
            _type = type;
            _level = level;
            if (!append)
                Write(null, false);
        }

        public void Log(string text)
        {
            Log(text, LogLevel.INFO);
        }

        public void Log(string text, LogLevel level)
        {
            if (level < _level)
                return;
            string stamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] ";
            Write(_type == LogType.XHTML_Plain ? "<div>" + WebUtility.HtmlEncode(stamp + text) + "</div>" : stamp + text, true);
        }

        public void LogHeader(string text)
        {
            Write(_type == LogType.XHTML_Plain ? "<h3>" + WebUtility.HtmlEncode(DateTime.Now + " " + text) + "</h3>" : "== " + text + " ==", true);
        }

        public void LogException(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
                Log(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace, LogLevel.Error);
        }

        public void LogRaw(string text)
        {
            Write(text, true);
        }

        private void Write(string line, bool append)
        {
            try
            {
                lock (_sync)
                {
                    bool isNew = !append || !File.Exists(_path);
                    using (var writer = new StreamWriter(_path, append, Encoding.UTF8))
                    {
                        if (isNew && _type == LogType.XHTML_Plain)
                            writer.WriteLine("<!DOCTYPE html><html xmlns=\"http://www.w3.org/1999/xhtml\"><head><meta charset=\"utf-8\"/><title>Log</title></head><body>");
                        if (line != null)
                            writer.WriteLine(line);
                    }
                }
            }
            catch (Exception)
            {
                // A log that cannot be written must never stop the caller.
            }
        }
    }
}
