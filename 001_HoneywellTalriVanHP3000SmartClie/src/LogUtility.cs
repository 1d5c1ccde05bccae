/*
 * Picks the HTML log file on first use and keeps one LogFile for the whole program. The static
 * constructor lists the Log_*.html files in AppConstants.AppDataLocation and keeps writing to the
 * most recently written one until it passes 1 MB. Then it starts Log_{count+1}.html, or, once ten
 * files exist, deletes the oldest and reuses its name.
 */
using System;
using System.IO;
using System.Linq;

using Honeywell.TalriVan.HP3000SmartClient.Common;


namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// This class is responsible for calling logging utility in devise
    /// </summary>
    public class LogUtility
    {
        static LogFile _logFile;
        static LogUtility()
        {
            char dir = Path.DirectorySeparatorChar;
            string filePath = AppConstants.AppDataLocation + dir + @"Log_1" + ".html";

            // Reading AppDataLocation runs the AppConstants static constructor, and GetFiles
            // throws if that folder does not exist yet.
            DirectoryInfo lDirDataFiles = new DirectoryInfo(AppConstants.AppDataLocation);
            FileInfo[] lListLogFiles = lDirDataFiles.GetFiles("Log_*.html");
            FileInfo[] lListSortedLogFiles = null;
            if (lListLogFiles != null)
                lListSortedLogFiles = lListLogFiles.OrderBy(p => p.LastWriteTime).ToArray();

            int LoglistSortedTotalFiles = 0;
            if (lListSortedLogFiles != null)
                LoglistSortedTotalFiles = lListSortedLogFiles.Count();

            if (LoglistSortedTotalFiles > 0)
            {
                filePath = lListSortedLogFiles[LoglistSortedTotalFiles - 1].FullName;
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists)
                {
                    // 1048576 means 1024 * 1024, which is equivalent to 1 MB 
                    if (fileInfo.Length > (1048576))
                    {
                        // For example, with three files and the newest at 1.5 MB, the next log is
                        // Log_4.html; with no files at all, Log_1.html is used.
                        if (LoglistSortedTotalFiles == 10)
                        {
                            filePath = lListSortedLogFiles[0].FullName;
                            lListSortedLogFiles[0].Delete();
                        }
                        else
                        {
                            filePath = AppConstants.AppDataLocation + dir + @"Log_" + (LoglistSortedTotalFiles + 1) + ".html";
                        }
                    }

                }
            }

            _logFile = new LogFile(filePath, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);

        }

        /// <summary>
        /// This property returns logger object
        /// </summary>
        public static LogFile Logger
        {
            get
            {
                return _logFile;
            }
        }
    }
}
