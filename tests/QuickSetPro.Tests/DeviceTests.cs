/*
 * Tests the device-side classes against a temporary folder laid out like the handheld's drive,
 * with Data\Properties and Data\NGLogs. The constructor saves the download centre's
 * LocalUpdates.xml and Devices.xml. Dispose deletes the drive and writes both files back, or
 * deletes them if they did not exist, so no test leaves its entries behind. Classes whose
 * constructors need more than a test gives are made uninitialized and given, through reflection,
 * the field their method reads. The tests cover file sync, log conversion, update offers and
 * aborting a background worker.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.SoftwareUpgrade;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Xunit;

namespace QuickSetPro.Tests
{
    /// <summary>
    /// The device side on a folder laid out like the handheld's drive; the download centre's
    /// LocalUpdates.xml and Devices.xml are restored afterwards.
    /// </summary>
    [Collection("DownloadCenterFolder")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so tests never share a drive.
        /// </summary>
        readonly string _drive = Path.Combine(Path.GetTempPath(), "hp3000_" + Guid.NewGuid().ToString("N"));
        readonly string _dc = AppConstants.AppDataDownloadCenterLocation;
        readonly string _index = Path.Combine(AppConstants.AppDataDownloadCenterLocation, AppConstants.LOCAL_UPDATE_DB_NAME);
        readonly string _devicesXml = Path.Combine(AppConstants.AppDataDownloadCenterLocation, AppConstants.DEVICE_CONFIG_FILE_NAME);
        /// <summary>
        /// Null when the file did not exist; Restore then deletes whatever the test created.
        /// </summary>
        readonly string _savedIndex, _savedDevices;

        public DeviceTests()
        {
            foreach (string dir in new[] { "Properties", "NGLogs" })
                Directory.CreateDirectory(Path.Combine(_drive, "Data", dir));
            Directory.CreateDirectory(_dc);
            _savedIndex = File.Exists(_index) ? File.ReadAllText(_index) : null;
            _savedDevices = File.Exists(_devicesXml) ? File.ReadAllText(_devicesXml) : null;
        }

        public void Dispose()
        {
            Directory.Delete(_drive, true);
            Restore(_index, _savedIndex);
            Restore(_devicesXml, _savedDevices);
        }

        /// <summary>
        /// Puts a file back as it was saved, or deletes it when there was nothing to save.
        /// </summary>
        static void Restore(string path, string content)
        {
            if (content == null) File.Delete(path); else File.WriteAllText(path, content);
        }

        /// <summary>Records one downloaded package in LocalUpdates.xml.</summary>
        void AddLocalUpdate(int updateTypeId, string version, string fileName)
        {
            // Save replaces the whole index, so the one package written here is the only one
            // listed.
            new XDocument(new XElement("LocalUpdates", new XElement("LocalUpdate", new XAttribute("Id", 1),
                new XAttribute("UpdateTypeId", updateTypeId), new XAttribute("VersionNumber", version),
                new XAttribute("FilePath", fileName)))).Save(_index);
        }

        [Fact]
        public void SyncedDevicesHaveTheirLogsCopiedAndAreRecordedOnceEach()
        {
            // The serial comes from the clock, so it is not in Devices.xml already; the second one
            // differs by a trailing 2.
            string serial = DateTime.Now.Ticks.ToString(), second = serial + "2";
            File.WriteAllText(Path.Combine(_drive, "Data", "NGLogs", "sensor1.log"), "log");
            var sync = (QSPDeviceSyncManager)FormatterServices.GetUninitializedObject(typeof(QSPDeviceSyncManager));
            typeof(QSPDeviceSyncManager).GetField("_usbDeviceDisk", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(sync, new UsbDisk(_drive) { Volume = "HP3000" });
            MethodInfo fileSync = typeof(QSPDeviceSyncManager).GetMethod("CheckDeviceForFileSync", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                fileSync.Invoke(sync, new object[] { new BPropertiesFileHeader { ChipSerialNo = serial } });
                // The first serial is synced twice to show that a repeat adds no second entry.
                fileSync.Invoke(sync, new object[] { new BPropertiesFileHeader { ChipSerialNo = serial } });
                fileSync.Invoke(sync, new object[] { new BPropertiesFileHeader { ChipSerialNo = second } });

                // Logs land under Devices\<serial>\NGLogs, and an empty Config folder is made
                // beside them.
                Assert.Equal("log", File.ReadAllText(Path.Combine(_dc, "Devices", serial, "NGLogs", "sensor1.log")));
                Assert.True(Directory.Exists(Path.Combine(_dc, "Devices", serial, "Config")));
                foreach (string s in new[] { serial, second })
                {
                    var devices = XDocument.Load(_devicesXml).Descendants("Device").Where(d => (string)d.Element("SerialNumber") == s).ToList();
                    Assert.Single(devices);
                    Assert.Equal("HP3000", (string)devices[0].Element("Name"));
                }
            }
            finally
            {
                // The per-serial folders are removed even when an assert fails.
                foreach (string s in new[] { serial, second })
                    if (Directory.Exists(Path.Combine(_dc, "Devices", s))) Directory.Delete(Path.Combine(_dc, "Devices", s), true);
            }
        }

        [Fact]
        public void LogIsConvertedNewestFirstWithTheProductNameOfTheHandheldDatabase()
        {
            // HP3000DB.dat: header, OEM 1 with one product (ProdId 0x9B), the product's name.
            string db = Path.Combine(_drive, "HP3000DB.dat");
            // The records are laid back to back, so each address is the sum of the sizes written
            // before it.
            uint oemAddress = (uint)Marshal.SizeOf(typeof(BHeader));
            uint productAddress = oemAddress + (uint)Marshal.SizeOf(typeof(BOEM));
            uint nameAddress = productAddress + (uint)Marshal.SizeOf(typeof(BOEMProduct));
            using (var writer = new BinaryWriter(File.Create(db)))
            {
                new BHeader { OEMCount = 1, FirstOEMAddress = oemAddress }.Write(writer);
                new BOEM { Id = 1, OEMProductCount = 1, FirstOEMProductAddress = productAddress }.Write(writer);
                new BOEMProduct { ProdId = 0x9B, OEMProductNameAddress = nameAddress }.Write(writer);
                // The name string directly follows the product, at nameAddress, with its closing
                // zero byte.
                writer.Write(System.Text.Encoding.ASCII.GetBytes("Office sensor\0"));
            }
            // Log: 80-byte header (ProductId 0x01009B01, slot period 900 s), then records A, B, the
            // FF marker after the newest record, and C.
            string log = Path.Combine(_drive, "Data", "NGLogs", "sensor1.log");
            using (var writer = new BinaryWriter(File.Create(log)))
            {
                writer.Write(new uint[] { 1, 7, 0x01009B01, 0, 0 }.SelectMany(BitConverter.GetBytes).ToArray());
                writer.Write(new byte[4]);
                writer.Write((uint)900);
                writer.Write(new byte[80 - 28]);
                // Records are four bytes each: two before the FF marker and one after it.
                writer.Write(new byte[] { 0x02, 0, 0, 40, 0, 0, 0, 10, 0xFF, 0xFF, 0xFF, 0xFF, 0, 0, 0, 100 });
            }
            // The constructor takes HP3000DB.dat from the latest handheld package; its message
            // box branch keeps it from compiling where WPF does not load, so the file is set here.
            var converter = (LogConverter)FormatterServices.GetUninitializedObject(typeof(LogConverter));
            typeof(LogConverter).GetField("HP3000DBFileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(converter, db);
            NGLogFile logFile = converter.CSV_ExportLastLog(log);

            Assert.Equal("Office sensor", logFile.LogForProduct.Name);
            Assert.Equal(new long[] { 20, 96, 416 }, logFile.Records.Select(r => r.Lux));
            // Times step by 15, the 900-second slot period counted in minutes.
            Assert.Equal(new long[] { 0, 15, 30 }, logFile.Records.Select(r => r.Time));
            Assert.Equal(1, logFile.Records[1].bOccupancy);
        }

        [Fact]
        public void HandheldPackageIsOfferedWhenItsVersionDiffersFromTheDevice()
        {
            // Registers a downloaded handheld package of version 2.5.18.
            AddLocalUpdate(AppConstants.HANDHELD_UPDATE_TYPE_ID, "2.5.18", "Handheld_2.5.18.zip");
            var sync = (QSPDeviceSyncManager)FormatterServices.GetUninitializedObject(typeof(QSPDeviceSyncManager));
            MethodInfo latest = typeof(QSPDeviceSyncManager).GetMethod("GetLatestLocalUpdate", BindingFlags.NonPublic | BindingFlags.Instance);

            // The device shows Major.Minor.DBVersion; a new database part alone is an update.
            Assert.Equal("Handheld_2.5.18.zip", ((Honeywell.TalriVan.HP3000SmartClient.DownloadCenter.LocalUpdate)latest.Invoke(sync, new object[] { "2.5.17" })).FilePath);
            // When the device already shows the package's version, nothing is offered.
            Assert.Null(latest.Invoke(sync, new object[] { "2.5.18" }));
        }

        [Fact]
        public void DownloadedSmartClientOfAnotherVersionIsOfferedAndTheInstalledOneIsNot()
        {
            AddLocalUpdate(AppConstants.PC_APP_UPDATE_TYPE_ID, "1.3.0", "Setup.exe");
            // The upgrader is built with null; the calls below work without it.
            var upgrader = new PCAppUpgrader(null);

            // With 1.2.0 installed, 1.3.0 is offered; the same version is not. With the second
            // argument true, 1.4.0 gets nothing either.
            Assert.Equal("1.3.0", upgrader.GetLocalUpdate("1.2.0", false).VersionNumber);
            Assert.Null(upgrader.GetLocalUpdate("1.3.0", false));
            Assert.Null(upgrader.GetLocalUpdate("1.4.0", true));
        }

        /// <summary>Its thread goes on with other work after the DoWork handlers, and Abort comes then.</summary>
        class WorkerGoingOn : AbortableBackgroundWorker
        {
            /// <summary>
            /// Set only when Abort returns without aborting the thread.
            /// </summary>
            public bool ReachedAfterAbort;

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                // The DoWork handlers run first, so Abort comes after the work has ended.
                base.OnDoWork(e);
                // If Abort did abort the thread, ResetAbort lets the worker finish and
                // ReachedAfterAbort stays false.
                try { Abort(); ReachedAfterAbort = true; }
                catch (ThreadAbortException) { Thread.ResetAbort(); }
            }
        }

        [Fact]
        public void AbortAfterTheWorkHasEndedLeavesTheThreadRunning()
        {
            var worker = new WorkerGoingOn();
            var done = new ManualResetEvent(false);
            worker.DoWork += (s, e) => { };
            worker.RunWorkerCompleted += (s, e) => done.Set();
            worker.RunWorkerAsync();

            // Waits up to ten seconds for RunWorkerCompleted. The worker must complete and must
            // have carried on past Abort.
            Assert.True(done.WaitOne(10000));
            Assert.True(worker.ReachedAfterAbort);
        }
    }
}
