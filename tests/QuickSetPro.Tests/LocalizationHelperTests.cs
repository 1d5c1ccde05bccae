/*
 * Checks that LocalizationHelper returns text for the thread's current UI culture, and that a key
 * no language defines comes back unchanged.
 */
using System.Globalization;
using System.Threading;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Xunit;

namespace QuickSetPro.Tests
{
    public class LocalizationHelperTests
    {
        [Fact]
        public void GivesTheTextOfTheCurrentUiLanguage()
        {
            // The UI culture is restored in finally, so a failed assertion cannot leave later
            // tests running under German.
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
                Assert.Equal("Aktualisieren", LocalizationHelper.GetLocalizedString("S_Upgrade"));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                Assert.Equal("Upgrade", LocalizationHelper.GetLocalizedString("S_Upgrade"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void AKeyNoLanguageHoldsComesBackAsItself()
        {
            // An unknown key yields the key itself rather than null or an exception.
            Assert.Equal("S_No_Such_Key", LocalizationHelper.GetLocalizedString("S_No_Such_Key"));
        }
    }
}
