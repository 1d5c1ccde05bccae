/*
 * Checks the shared settings and helpers: the constants derived from the app code the tests run
 * with, the OEM lookup, the localized strings of each offered language, and the two loggers. One
 * logger writes straight to a temporary file; the other picks its own file in the per-user data
 * folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using QuickSetProSC.Resources;
using Xunit;

namespace QuickSetPro.Tests
{
    public class CommonTests
    {
        [Fact]
        public void AppCodeOfTheConfigSelectsTheOemAndNamesTheDataFolders()
        {
            Assert.Equal("flgk701x", AppConstants.AppCode);
            Assert.Equal("QuickSetProDA", AppConstants.AppName);
            Assert.Equal("QuickSet Pro Desktop Application [Test]", AppConstants.UserFriendlyAppName);
            Assert.Equal(2002, AppConstants.PC_APP_UPDATE_TYPE_ID);
            Assert.EndsWith("QuickSetProDATest", AppConstants.AppDataLocation);
            // The download centre folder is always the data folder with "_DC" added.
            Assert.Equal(AppConstants.AppDataLocation + "_DC", AppConstants.AppDataDownloadCenterLocation);
        }

        [Fact]
        public void AnUnknownOemCodeThrows()
        {
            // The known code in upper case is not matched, so the lookup is case-sensitive.
            Assert.Throws<InvalidOEMCodeException>(() => OEMInfromation.GetOemInformation("FLGK701X"));
        }

        [Fact]
        public void EachOfferedLanguageHasItsOwnStrings()
        {
            var texts = LanguageProvider.GetAllLaunages()
                .Select(l => Localization.ResourceManager.GetString("S_YES", new CultureInfo(l.Locale)))
                .ToList();
            // The strings come in the order GetAllLaunages returns. German and Dutch both say
            // "Ja", so Dutch's "Nee" for S_NO is what tells them apart.
            Assert.Equal(new[] { "Yes", "Ja", "Ja" }, texts);
            Assert.Equal("Nee", Localization.ResourceManager.GetString("S_NO", new CultureInfo("nl-NL")));
        }

        [Fact]
        public void LogWritesEntriesAtOrAboveItsLevelAsXhtml()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
            try
            {
                // At level INFO, the DEBUG entry below is dropped, and logged text is
                // HTML-escaped.
                var log = new LogFile(path, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.INFO);
                log.Log("kept <entry>");
                log.Log("skipped entry", LogFile.LogLevel.DEBUG);
                log.LogException(new InvalidOperationException("outer", new ArgumentException("inner")));
                string text = File.ReadAllText(path);
                // The file may begin with a byte-order mark, which is trimmed before the check.
                Assert.StartsWith("<!DOCTYPE html>", text.TrimStart('\uFEFF'));
                Assert.Contains("kept &lt;entry&gt;", text);
                Assert.DoesNotContain("skipped", text);
                Assert.Contains("inner", text);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void LogUtilityRollsToANewFilePastOneMegabyte()
        {
            Directory.CreateDirectory(AppConstants.AppDataLocation);
            foreach (var f in Directory.GetFiles(AppConstants.AppDataLocation, "Log_*.html")) File.Delete(f);
            string full = Path.Combine(AppConstants.AppDataLocation, "Log_1.html");
            // One byte over one megabyte in Log_1.html makes the logger start Log_2.html instead.
            File.WriteAllText(full, new string('x', 1048577));
            // LogUtility picks its file once per process, so it is started in a fresh domain.
            var domain = AppDomain.CreateDomain("log", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(() => LogUtility.Logger.Log("rolled"));
                Assert.Contains("rolled", File.ReadAllText(Path.Combine(AppConstants.AppDataLocation, "Log_2.html")));
                Assert.DoesNotContain("rolled", File.ReadAllText(full));
            }
            finally
            {
                AppDomain.Unload(domain);
                foreach (var f in Directory.GetFiles(AppConstants.AppDataLocation, "Log_*.html")) File.Delete(f);
            }
        }
    }
}
