/*
 * Exercises the download and upload managers end to end against an update service hosted in the
 * test process on a loopback port. Each test instance makes its own temporary package store,
 * points the configured client endpoint at a newly found port, and opens the service over that
 * store. Tests seed the store through _AddPackage, run a sync and check the local index and
 * downloaded files. Dispose closes the service and deletes the store and the download centre
 * folder, plus the application data folder when this instance created it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Xunit;

namespace QuickSetPro.Tests
{
    /// <summary>
    /// DownloadManager and UploadManager against the update service stand-in (stubs/UpdateService),
    /// started on a free loopback port that the test writes into the configured client endpoint.
    /// Tests that touch the download centre's folder belong in this collection (they must not run
    /// in parallel).
    /// </summary>
    [Collection("DownloadCenter")]
    public class DownloadCenterTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix gives each test instance its own package store, so packages seeded by one
        /// test never appear in another test's sync.
        /// </summary>
        private readonly string _packages = Path.Combine(Path.GetTempPath(), "UpdateServicePackages_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The folder where a sync places handheld packages; tests read the downloaded file
        /// contents from here.
        /// </summary>
        private readonly string _handheldFolder = AppConstants.AppDataDownloadCenterLocation + "\\" + AppConstants.HANDHELD_UPDATE_LOCATION;
        /// <summary>
        /// Field initializers run before the constructor body creates the folder, so this records
        /// whether the folder existed beforehand and Dispose deletes it only when this test created
        /// it.
        /// </summary>
        private readonly bool _createdAppData = !Directory.Exists(AppConstants.AppDataLocation);
        private readonly ServiceHost _service;

        static DownloadCenterTests()
        {
            // Mono looks the configured contract up by scanning every loaded assembly once; the
            // Smart Client's WPF types cannot load here, so that first scan fails and later ones
            // skip that assembly. The scan is spent here rather than in a test.
            try { new Honeywell.TalriVan.QuickSetProLauncher.Updater.UpdateProviderClient().Abort(); }
            catch (Exception) { }
        }

        public DownloadCenterTests()
        {
            Directory.CreateDirectory(AppConstants.AppDataLocation); // the log's folder
            Directory.CreateDirectory(Path.Combine(_packages, AppConstants.AppCode));
            // Binding to port 0 lets the operating system choose a free loopback port. The
            // listener is stopped at once so the service can bind that same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Under Mono the configuration section is a live object, so the proxy's default
            // constructor reads the address set here.
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            // Only the first client endpoint is rewritten. Its path and port must match what the
            // service opened below listens on.
            client.Endpoints[0].Address = new Uri("http://127.0.0.1:" + port + "/UpdateProvider.svc");

            // Opened last, once the port and client address are set; it serves the packages under
            // _packages.
            _service = UpdateService.UpdateProvider.Open(_packages, port);
        }

        public void Dispose()
        {
            // The service is closed before the store it serves from is deleted.
            _service.Close();
            Directory.Delete(_packages, true);
            // The download centre folder exists only after a sync has written to it, so it may be
            // absent.
            if (Directory.Exists(AppConstants.AppDataDownloadCenterLocation))
                Directory.Delete(AppConstants.AppDataDownloadCenterLocation, true);
            if (_createdAppData)
                Directory.Delete(AppConstants.AppDataLocation, true);
        }

        /// <summary>
        /// Lays a package out as
        /// &lt;store&gt;/&lt;AppCode&gt;/1/&lt;updateTypeId&gt;/&lt;id&gt;_&lt;version&gt;/Handheld_&lt;version&gt;.zip
        /// and returns the zip's path. For example, id 1, type 2001 and version 2.5.9 give
        /// .../1/2001/1_2.5.9/Handheld_2.5.9.zip. The file name starts with Handheld_ whatever the
        /// type.
        /// </summary>
        private string _AddPackage(int id, int updateTypeId, string version, string content)
        {
            string folder = Path.Combine(_packages, AppConstants.AppCode, "1", updateTypeId.ToString(), id + "_" + version);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Handheld_" + version + ".zip"), content);
            return Path.Combine(folder, "Handheld_" + version + ".zip");
        }

        [Fact]
        public void SyncDownloadsANewPackageIntoItsTypeFolderOnce()
        {
            string served = _AddPackage(1, 2001, "2.5.9", "first");

            DownloadManager.SynchronizeWithServer();

            Assert.True(DownloadManager.HasLocalRepositoryInitialized());
            // The package was seeded under type 2001 but is looked up through
            // (int)Handhelds.Handheld, so these two values must agree.
            Assert.Equal("Handheld_2.5.9.zip", DownloadManager.GetLatestUpdate((int)Handhelds.Handheld).FilePath);
            Assert.Equal("first", File.ReadAllText(_handheldFolder + "\\Handheld_2.5.9.zip"));

            // The served file changes but keeps its id and version, and the second sync must leave
            // the local copy reading "first": a known package is not fetched again.
            File.WriteAllText(served, "changed on the server");
            DownloadManager.SynchronizeWithServer();

            Assert.Equal("first", File.ReadAllText(_handheldFolder + "\\Handheld_2.5.9.zip"));
        }

        [Fact]
        public void NewestIsTheHighestVersionNumberNotTheLastText()
        {
            _AddPackage(1, 2001, "2.10.0", "ten");
            _AddPackage(2, 2001, "2.9.3", "nine");

            DownloadManager.SynchronizeWithServer();

            // As text, 2.9.3 sorts after 2.10.0 because '9' > '1', but 10 > 9 numerically, so
            // 2.10.0 is newest. It was also seeded first with the lower id, so neither insertion
            // order nor id decides the result.
            Assert.Equal("2.10.0", DownloadManager.GetLatestUpdate(2001).VersionNumber);
            Assert.Equal("2.10.0", DownloadManager.GetLatestLocalVersion(2001));
            Assert.Equal("2.10.0", DownloadManager.GetLatestVersionNumber(2001));
            // A type with no local packages gives an empty string, not null.
            Assert.Equal("", DownloadManager.GetLatestLocalVersion(AppConstants.YC_UPDATE_TYPE_ID));
        }

        [Fact]
        public void WithTheServiceDownASyncLeavesTheStoreAsItWas()
        {
            _AddPackage(1, 2001, "2.5.9", "first");
            DownloadManager.SynchronizeWithServer();
            // The index file's raw text is kept so the failed sync can be shown to rewrite
            // nothing.
            string index = File.ReadAllText(AppConstants.AppDataDownloadCenterLocation + "\\" + AppConstants.LOCAL_UPDATE_DB_NAME);
            _AddPackage(2, 2001, "2.6.0", "second");
            // Package 2.6.0 exists on the server, but the service is closed before the next sync,
            // so it must not reach the local store.
            _service.Close();

            // With the service closed the connection check reports false, and the sync that
            // follows must leave the index and the latest local version unchanged.
            Assert.False(DownloadManager.CheckForInternetConnection());
            DownloadManager.SynchronizeWithServer();

            Assert.Equal(index, File.ReadAllText(AppConstants.AppDataDownloadCenterLocation + "\\" + AppConstants.LOCAL_UPDATE_DB_NAME));
            Assert.Equal("2.5.9", DownloadManager.GetLatestLocalVersion(2001));
        }

        [Fact]
        public void AnUploadIsDownloadedByTheNextSync()
        {
            // Confirming the service is reachable first means a failure here points at the
            // connection, not at the upload.
            Assert.True(DownloadManager.CheckForInternetConnection());

            // Uploads three bytes as type 2001, version 3.0.0. The next sync must bring them back
            // byte for byte into the handheld folder.
            UploadManager.Upload("Handheld_3.0.0.zip", "Handheld_3.0.0.zip", 2001, "U000001", "3.0.0", new MemoryStream(new byte[] { 1, 2, 3 }));
            DownloadManager.SynchronizeWithServer();

            Assert.Equal("Handheld_3.0.0.zip", DownloadManager.GetLatestUpdate(2001).FilePath);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(_handheldFolder + "\\Handheld_3.0.0.zip"));
        }
    }
}
