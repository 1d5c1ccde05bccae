using System.IO;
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
            Assert.Equal(2002, AppConstants.PC_APP_UPDATE_TYPE_ID);
            Assert.EndsWith("QuickSetProDATest", AppConstants.AppDataLocation);
            Assert.Equal(AppConstants.AppDataLocation + "_DC", AppConstants.AppDataDownloadCenterLocation);
        }
    }
}
