/*
 * Reads a sensor log file taken from a device and turns it into an NGLogFile whose records run
 * newest-first with minute offsets, time stamps and lux values. The constructor finds the local
 * update with id 2001 and extracts its product database to a temp folder, and it sets CanParseFile
 * only if that package was found and read. CSV_ExportLastLog reads the log header and looks up the
 * product name in that database through GetProductName and GetOEMProductName. Those two share the
 * nextGenDBBinaryReader field, which GetProductName opens and closes. It then reads the 4-byte
 * records, treats an all-0xFF record as the write-position marker, and lets _RearrangeList order
 * and time-stamp the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Ionic.Zip;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class LogConverter
    {
        const int EEPROM_LOG_END_ADDR_8K = 8191;
        const int EEPROM_LOG_START_OFFSET = 64;

        const int EEPROM_LOG_CFG = 1984;
        const int EEPROM_LOG_CFG_OLD = 1824;

        /// <summary>
        /// Path of the extracted product database. It stays null if the package has no entry with
        /// that name.
        /// </summary>
        string HP3000DBFileName = null;
        const int NG_MAX_LOG_SIZE = 6224;
        /// <summary>
        /// Opened by GetProductName, read sequentially by GetOEMProductName and ReadString, and
        /// closed before GetProductName returns.
        /// </summary>
        private BinaryReader nextGenDBBinaryReader;
        private BHeader bHeader;
        public bool CanParseFile = false;
        public LogConverter(MainViewModelBase _mainViewModel)
        {
            CanParseFile = false;
            // If no such update is stored locally, an error dialog is shown and CanParseFile stays
            // false.
            LocalUpdate HandheldUpdate = DownloadManager.GetLatestUpdate(2001);
            if (HandheldUpdate == null)
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_HP2000_Missing");
            }
            else
            {
                string filePath = AppConstants.AppDataDownloadCenterLocation + "\\Handheld\\" + HandheldUpdate.FilePath;
                using (ZipFile zip = ZipFile.Read(filePath))
                {
                    // The temp folder is named after the package file without its extension (for
                    // example "pkg.zip" becomes %TEMP%\pkg), so later runs reuse the same folder.
                    string tempDirectory = System.IO.Path.GetTempPath() + "\\" + HandheldUpdate.FilePath.Substring(0, HandheldUpdate.FilePath.LastIndexOf("."));
                    System.IO.Directory.CreateDirectory(tempDirectory);
                    // Entries already present in the temp folder are not extracted again; only
                    // their path is recorded. Extraction stops at the database entry, so entries
                    // listed after it are not extracted in that pass.
                    foreach (ZipEntry fileInZip in zip)
                    {
                        if (!File.Exists(tempDirectory + "\\" + fileInZip.FileName))
                        {
                            fileInZip.Extract(tempDirectory, ExtractExistingFileAction.OverwriteSilently);

                            if (fileInZip.FileName == "HP3000DB.dat")
                            {
                                HP3000DBFileName = tempDirectory + "\\" + fileInZip.FileName;
                                break;
                            }
                        }
                        else
                        {
                            if (fileInZip.FileName == "HP3000DB.dat")
                            {
                                HP3000DBFileName = tempDirectory + "\\" + fileInZip.FileName;
                            }
                        }                            
                        
                    }
                }
                CanParseFile = true;
            }


        }
        /// <summary>
        /// Expands an 8-bit lux code into lux with piecewise-linear steps whose width doubles per
        /// range: 10 gives 20, 50 gives 136, 100 gives 416 and 200 gives 1408. 255 is fixed at
        /// 2304. The ranges meet without gaps (for example 31 gives 62 and 32 gives 64).
        /// </summary>
        uint invConvLux(Byte u8Value)
        {
            uint lux = u8Value;
            if (lux < 32)
                lux = lux * 2;
            else if (lux < 80)
                lux = (lux - 16) * 4;
            else if (lux < 176)
                lux = (lux - 48) * 8;
            else if (lux < 255)
                lux = (lux - 112) * 16;
            else
                lux = 2304;

            return lux;
        }       

        public NGLogFile CSV_ExportLastLog(string filePath)
        {
            DummyProdUtil dpUtil = new DummyProdUtil();
            NGLogFile sensorLogFile = new NGLogFile();
            sensorLogFile.LogHeader = new StLogCfg();

            // The file layout is one StLogCfg header followed by 4-byte records until the end of
            // the stream.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, System.IO.FileAccess.Read))
            {
                BinaryReader binaryReader = new BinaryReader(fileStream);
                FileInfo info = new FileInfo(filePath);

                sensorLogFile.LogHeader.Read(binaryReader);
                var productName = GetProductName(sensorLogFile.LogHeader.ProductId);
                // The product id is bits 8–15 of ProductId. For example, 0x12345678 gives 0x56,
                // while GetProductName takes the top byte, 0x12, as the OEM id.
                var prodId = (UInt16)((sensorLogFile.LogHeader.ProductId >> 8) & 0xFF);
                // A model not in the table takes the final "Unrecognised" entry.
                sensorLogFile.LogForProduct = dpUtil.DummyProds.Where(p => p.ProdId == prodId).FirstOrDefault() ?? dpUtil.DummyProds.Last();
                sensorLogFile.LogForProduct.Name = productName;

                sensorLogFile.Records = new List<StLogRecord>();

                // If no marker is found this stays -1, and _RearrangeList then treats the records
                // as stored from oldest to newest.
                int recordIx = -1;

                while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    //total 5 bytes of data
                    StLogRecord log = new StLogRecord();
                    log.Read(binaryReader);

                    // The marker is not kept. recordIx becomes the number of records before it,
                    // which is the index of the first record after it.
                    if (log.flag == 0xFF && log.u8Level[0] == 0xFF && log.u8Level[1] == 0xFF && log.u8Lux == 0xFF)
                    {
                        //This will help in identifying the latest record from log file sent by device.
                        //In update function we will rearrange the logs from index of recordIx
                        recordIx = sensorLogFile.Records.Count;
                    }
                    else
                        sensorLogFile.Records.Add(log);
                }

                sensorLogFile.Records = _RearrangeList(sensorLogFile.Records, recordIx, sensorLogFile.LogHeader, info);

                binaryReader.Close();
                fileStream.Close();
            }
            return sensorLogFile;
        }


        /// <summary>
        /// Opens the database for each lookup, reads its header and seeks to the first OEM entry.
        /// It then scans OEMCount entries for the OEM id and searches the matching OEM's product
        /// list. It returns an empty string when nothing matches.
        /// </summary>
        private string GetProductName(uint productId)
        {
            string prodName = string.Empty;
            Byte OEMId = (Byte)(productId >> 24);
            UInt16 ProdId = (UInt16)((productId >> 8) & 0xFF);

            nextGenDBBinaryReader = new BinaryReader(System.IO.File.Open(HP3000DBFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read));

            bHeader = new BHeader();

            bHeader.Read(nextGenDBBinaryReader);

            nextGenDBBinaryReader.BaseStream.Seek(bHeader.FirstOEMAddress, SeekOrigin.Begin);

            for (int i = 0; i < bHeader.OEMCount; i++)
            {
                BOEM boem = new BOEM();
                boem.Read(nextGenDBBinaryReader);

                if (boem.Id == OEMId)
                {
                    nextGenDBBinaryReader.BaseStream.Seek(boem.FirstOEMProductAddress, SeekOrigin.Begin);

                    if (GetOEMProductName(boem, ProdId, out prodName))
                    {
                        break;
                    }
                }
            }
            nextGenDBBinaryReader.Close();
            return prodName;
        }


        /// <summary>
        /// Reads product entries one after another from the reader's current position, which the
        /// caller has set to the OEM's first product. On a match, the name is read from its own
        /// address.
        /// </summary>
        private bool GetOEMProductName(BOEM boem, UInt16 prodId, out string productName)
        {
            bool gotIt = false;
            productName = string.Empty;

            for (int i = 0; i < boem.OEMProductCount; i++)
            {
                BOEMProduct boemProduct = new BOEMProduct();
                boemProduct.Read(nextGenDBBinaryReader);

                if (boemProduct.ProdId == prodId)
                {
                    productName = ReadString(nextGenDBBinaryReader, boemProduct.OEMProductNameAddress);
                    gotIt = true;
                    break;
                }
            }
            return gotIt;
        }

        /// <summary>
        /// Orders the records newest-first, starting just before the marker (startIndex - 1) and
        /// walking back to 0, then wrapping from the last record down to startIndex. Each record
        /// gets the elapsed seconds so far divided by 60. For example, with five records, the
        /// marker at index 2 and a slot period of 900, the order is 1, 0, 4, 3, 2 with Times 0, 15,
        /// 30, 45 and 60.
        /// </summary>
        private List<StLogRecord> _RearrangeList(List<StLogRecord> logRecords, int startIndex, StLogCfg logCfg, FileInfo info)
        {
            List<StLogRecord> tempList = new List<StLogRecord>();
            long totalTime = 0;
            int count = logRecords.Count;
            DateTime lastModified = info.LastWriteTime;
            for (int i = startIndex - 1; i > -1; i--)
            {
                // Integer division truncates. With a 90-second period, the Times run 0, 1, 3, 4.
                logRecords[i].Time = totalTime / 60; // in minutes
                // Time stamps count back from the log file's last write time, which is treated as
                // the moment of the newest record.
                logRecords[i].TimeStamp = lastModified.Subtract(TimeSpan.FromMinutes(logRecords[i].Time));
                logRecords[i].Lux = invConvLux(logRecords[i].u8Lux);
                totalTime += logCfg.u32SlotPeriod;
                tempList.Add(logRecords[i]);
            }

            // With startIndex of -1 the first loop does nothing, and this loop visits every record
            // from the last to index 0.
            for (int i = count - 1; i > (startIndex - 1) && i > -1; i--)
            {
                logRecords[i].Time = totalTime / 60; //in minutes
                logRecords[i].TimeStamp = lastModified.Subtract(TimeSpan.FromMinutes(logRecords[i].Time));
                logRecords[i].Lux = invConvLux(logRecords[i].u8Lux);
                totalTime += logCfg.u32SlotPeriod;
                tempList.Add(logRecords[i]);
            }

            return tempList;
        }

        private string ReadStringd(BinaryReader binaryReader)
        {
            List<byte> readChars = new List<byte>();
            byte[] buffer = new byte[1];
            int maxLimit = 4;
            while (maxLimit > 0)
            {
                binaryReader.BaseStream.Read(buffer, 0, 1);
                if (Encoding.UTF8.GetString(buffer) == "\0")
                {
                    break;
                }
                readChars.Add(buffer[0]);
                maxLimit--;
            }
            return Encoding.UTF8.GetString(readChars.ToArray());
        }

        /// <summary>
        /// Seeks to the address and collects bytes until a zero byte, then decodes them as UTF-8.
        /// </summary>
        private string ReadString(BinaryReader binaryReader, UInt32 address)
        {
            binaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> readChars = new List<byte>();
            byte[] buffer = new byte[1];
            while (true)
            {
                binaryReader.BaseStream.Read(buffer, 0, 1);
                if (Encoding.UTF8.GetString(buffer) == "\0")
                {
                    break;
                }
                readChars.Add(buffer[0]);
            }
            return Encoding.UTF8.GetString(readChars.ToArray());
        }
    }
}
