/*
 * Checks the handheld database file format end to end. WriteDatabase lays out a small database
 * through the record types, and the tests read it back with the parser, the log converter, the
 * inspector and raw reads through Read, Text and Localized. WriteDatabase gets each address from
 * the stream position just before a write, so later records can point at earlier ones. The header
 * is written first as a placeholder and rewritten last with its counts and addresses. Private
 * members are reached through reflection, and objects whose constructors need more than the test
 * gives are made with GetUninitializedObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Xunit;

namespace QuickSetPro.Tests
{
    public class BinaryDatabaseTests
    {
        // The debug parser's fixed path (MONO_IOMAP maps it below the working directory).
        const string ParserPath = @"C:\Users\user01\Desktop\test.data";

        /// <summary>
        /// Lays out a small HP3000DB.dat through the record types in the order and pointer style of
        /// HP3000BinaryDatabaseV2: two OEMs with one product each, one group, one parameter with two
        /// options, a main menu with one child that has OEM names, a parent menu and a message.
        /// </summary>
        static BHeader WriteDatabase(string path)
        {
            // Every address below is a byte offset in this file. A record can point only at what
            // was already written, except the header and the menu child list, which are patched
            // afterwards.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var w = new BinaryWriter(stream);
                Func<uint> pos = () => (uint)stream.Position;
                // Writes the string as ASCII with a closing zero byte and returns where it starts;
                // "Off", for example, takes four bytes.
                Func<string, uint> text = s => { uint a = pos(); w.Write(Encoding.ASCII.GetBytes(s + "\0")); return a; };
                // Writes a run of records back to back and returns the address of the first; the
                // others are found by adding the record size times the index.
                Func<BSerializer[], uint> put = rs => { uint a = pos(); foreach (var r in rs) r.Write(w); return a; };

                // The header goes first with zero counts and addresses so it takes up offset 0.
                // Its fields are filled as the tables are written, and it is written again at the
                // end.
                var h = new BHeader();
                put(new[] { h });
                h.LanguageCount = 1;
                h.FirstLanguageAddress = put(new[] { new BLanguage { NameAddress = text("English") } });
                var group = new BGroup { NameAddress = text("Lighting"), HeaderAddress = text("Light"), GroupTypeId = 2, Id = 7, IsAsset = 1, HP2000GroupId = 3 };
                h.GroupCount = 1;
                h.FirstGroupAddress = put(new[] { group });

                var texts = new[] { "Off", "On", "Level", "Main", "Settings", "Sensor", "OEM settings" };
                // Seven texts, each a record of three addresses (English, German, Dutch) taking 12
                // bytes, so locAt(i) is loc + 12·i: locAt(2) is "Level" and locAt(5) is "Sensor".
                uint loc = put(texts.Select(t => new BLocalizationData { EnglishDataAddress = text(t), GermanDataAddress = text(t + " de"), DutchDataAddress = text(t + " nl") }).ToArray());
                Func<int, uint> locAt = i => loc + (uint)(i * 12);

                // A type reaches its options through a list of addresses: the two options are
                // written, then a run of two uints pointing at them, the second at options + 12,
                // where the second 12-byte option starts.
                uint options = put(new[] { new BTypeOption { NameAddress = locAt(0), Id = 1, Value = 0 }, new BTypeOption { NameAddress = locAt(1), Id = 2, Value = 1, DataA = 5, DataB = 7 } });
                uint optionList = pos();
                w.Write(options); w.Write(options + 12);
                uint type = put(new[] { new BParameterType { NameAddress = text("OnOff"), FirstOptionAddress = optionList, OptionCount = 2, Id = 4 } });
                var parameter = new BParameter { NameAddress = text("Switch"), HeadingAddress = locAt(2), TypeAddress = type, Id = 9 };
                h.ParameterCount = 1;
                h.FirstParamAddress = put(new[] { parameter });
                h.ProductCount = 1;
                h.FirstProductAddress = put(new[] { new BProduct { NameAddress = text("PIR"), DescriptionAddress = locAt(5), Id = 11, ByteCount = 8, ProductId = 5, Frills = 2 } });
                // One group-parameter record, shared by both OEMs' product groups, pointing back
                // at the single parameter.
                uint groupParameters = put(new[] { new BOEMProductGroupParameter { ParameterAddress = h.FirstParamAddress, GroupId = 7, ParameterId = 9, Offset_A = 3, Mask_A = 255, DefaultValueIndex = 2, Length = 1 } });

                var oemProducts = new List<BOEMProduct>();
                // Each OEM's product group is written inside the loop, before the OEMProducts
                // themselves, because each OEMProduct must hold its group's address.
                for (ushort oem = 1; oem <= 2; oem++)
                {
                    var op = new BOEMProduct { ProductAddress = h.FirstProductAddress, OEMProductNameAddress = text("Sensor " + oem), OEMId = oem, ProductId = 11, Id = (ushort)(20 + oem), ProdId = 5, Frills = 2, OEMProductGroupCount = 1 };
                    op.OEMProductGroupAddress = put(new[] { new BOEMProductGroup { GroupAddress = h.FirstGroupAddress, FirstParameterAddress = groupParameters, ParameterCount = 1, OEMId = oem, ProductId = 11, GroupId = 7, Id = (ushort)(30 + oem) } });
                    oemProducts.Add(op);
                }
                // Both OEMProducts go in one run. OEM i's FirstOEMProductAddress is run + 22·(i −
                // 1), one 22-byte BOEMProduct per step, so OEM 2 points at the second.
                uint run = put(oemProducts.ToArray());
                var oems = Enumerable.Range(1, 2).Select(i => new BOEM { NameAddress = text("OEM " + i), GenericCodeAddress = text("G" + i), FirstOEMProductAddress = run + (uint)((i - 1) * 22), OEMProductCount = 1, Id = (ushort)i, SplashScreenAddress = text("s.bmp"), VersionTextAddress = text("v1"), DefaultLanguageId = 1 }).ToArray();
                h.OEMCount = 2;
                h.FirstOEMAddress = put(oems);

                // The child menu's OEM names: OEM 1 gets "Settings" and OEM 11 gets "OEM
                // settings".
                uint oemMenus = put(new[] { new BOEMMenu { OEMId = 1, NameAddress = locAt(4) }, new BOEMMenu { OEMId = 11, NameAddress = locAt(6) } });
                // Two menus back to back, 30 bytes each: the main menu with one child, and that
                // child, whose TagId 6 and two OEM names the reading test follows.
                h.MainMenuAddress = put(new[] { new BMenu { NameAddress = locAt(3), ChildMenuCount = 1, Id = 1, IsEnabled = 1 }, new BMenu { NameAddress = locAt(4), Id = 2, TagId = 6, HasOEMSpecificName = 1, OEMNameCount = 2, FistOEMBasedNameAddress = oemMenus } });
                // As the writer does: the child list goes after the table and is patched in at +12.
                uint childList = pos();
                // The list holds the one child's address, the second menu at MainMenuAddress + 30.
                w.Write(h.MainMenuAddress + 30);
                // FirstChildMenuAddress lies 12 bytes into a BMenu. The writer goes back there,
                // writes the list's address and returns to the end so later records still append.
                w.Seek((int)h.MainMenuAddress + 12, SeekOrigin.Begin);
                w.Write(childList);
                w.Seek(0, SeekOrigin.End);
                h.ParentMenuCount = 1;
                h.FirstParentMenuAddress = put(new[] { new BParentMenu { Id = 1, Address = h.MainMenuAddress } });
                h.MessageCount = 1;
                h.FirstMessageAddress = put(new[] { new BMessage { Id = 1, TagId = 3, MessageAddress = locAt(0) } });

                h.DBVersionNumber = 17;
                // The completed header is appended as a copy after all tables.
                put(new[] { h });
                w.Seek(0, SeekOrigin.Begin);
                // The same header then replaces the placeholder at offset 0.
                h.Write(w);
                // GetChecksum reads from the stream's start and leaves the stream at its end, so
                // the two checksum bytes become the file's last field and cover everything before
                // them.
                w.Write(Checksum.GetChecksum(stream));
                w.Seek(0, SeekOrigin.Begin);
                // The file length then replaces the header's first four bytes, after the checksum
                // was taken, so the header copy at the end differs from the one at the start only
                // there.
                w.Write((uint)stream.Length);
                return h;
            }
        }

        /// <summary>
        /// Reads one record of type T at an absolute address and leaves the reader just after it.
        /// </summary>
        static T Read<T>(BinaryReader r, uint address) where T : BSerializer, new()
        {
            r.BaseStream.Seek(address, SeekOrigin.Begin);
            var record = new T();
            record.Read(r);
            return record;
        }

        /// <summary>
        /// Reads ASCII bytes from the address up to a zero byte. ReadByte's −1 at the end of the
        /// stream also stops the loop, so a string with no zero byte ends at the end of the file.
        /// </summary>
        static string Text(BinaryReader r, uint address)
        {
            r.BaseStream.Seek(address, SeekOrigin.Begin);
            var bytes = new List<byte>();
            int b;
            while ((b = r.BaseStream.ReadByte()) > 0) bytes.Add((byte)b);
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        static string Localized(BinaryReader r, uint address)
        {
            // Goes through a localization record to its English text.
            return Text(r, Read<BLocalizationData>(r, address).EnglishDataAddress);
        }

        static object Field(object o, string name)
        {
            // Reads a private instance field by name; a misspelt name makes GetField return null,
            // and the call then throws NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void ParserReadsEveryOemOfTheDatabase()
        {
            // Where the file is missing, the parser creates none.
            Directory.CreateDirectory(Path.GetDirectoryName(ParserPath));
            File.Delete(Path.GetFullPath(ParserPath));
            // The parser's constructor opens the fixed path. With no file there it must throw
            // FileNotFoundException and leave no empty file behind.
            Assert.Throws<FileNotFoundException>(() => new HP3000BinaryDBParser());
            Assert.False(File.Exists(Path.GetFullPath(ParserPath)));
            WriteDatabase(ParserPath);

            var parser = new HP3000BinaryDBParser();
            parser.ReadMenus();
            parser.ReadGroups();

            var oems = (List<BOEM>)Field(parser, "_boemList");
            Assert.Equal(new ushort[] { 1, 2 }, oems.Select(o => o.Id));
            Assert.All(oems, o => Assert.Equal(1, o.OEMProductCount));
            // Version 17 is set only just before the header's final write, so this proves the
            // parser read the completed header at offset 0.
            Assert.Equal((ushort)17, ((BHeader)Field(parser, "_header")).DBVersionNumber);
        }

        // A model outside the dummy product table is exported as the final "Unrecognised" entry,
        // named from the database.
        [Fact]
        public void LogOfAModelNotInTheProductTableIsExported()
        {
            // The converter normally finds the database through its constructor, which is skipped,
            // so the private HP3000DBFileName is pointed at this temp file.
            string db = Path.GetTempFileName();
            WriteDatabase(db);
            string log = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(log)))
            {
                // The 80-byte log header laid out as in DeviceTests: five uints, four zero bytes,
                // the slot period 900 at offset 24, then zero padding up to 80.
                writer.Write(new uint[] { 1, 7, 0x01000501, 0, 0 }.SelectMany(BitConverter.GetBytes).ToArray());
                writer.Write(new byte[4]);
                writer.Write((uint)900);
                writer.Write(new byte[80 - 28]);
                // One four-byte record, then the FF marker that ends the records.
                writer.Write(new byte[] { 0x02, 0, 0, 40, 0xFF, 0xFF, 0xFF, 0xFF });
            }
            var converter = (LogConverter)FormatterServices.GetUninitializedObject(typeof(LogConverter));
            typeof(LogConverter).GetField("HP3000DBFileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(converter, db);

            NGLogFile logFile = converter.CSV_ExportLastLog(log);
            // The name is that of OEM 1's product, the first of the two written. No supported logs
            // are listed, and the one record before the marker is kept.
            Assert.Equal("Sensor 1", logFile.LogForProduct.Name);
            Assert.Empty(logFile.LogForProduct.SupportedLogs);
            Assert.Single(logFile.Records);
        }

        [Fact]
        public void OemInitializerReportsItHasInitialized()
        {
            // A fresh folder shaped like a device drive with Data\Settings; it is deleted
            // afterwards.
            string drive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(drive + @"\Data\Settings");
            var initializer = new OEMInitializer(drive);

            initializer.InitializeOEM();
            Assert.True(initializer.HasOEMInitialized);
            Directory.Delete(drive, true);
        }

        // A string at the end of a truncated file, with no zero byte, ends at the end of the file.
        [Fact]
        public void UnterminatedStringAtTheEndOfTheFileIsReadToTheEnd()
        {
            string path = Path.GetTempFileName();
            // Five bytes, "xx" then "OEM", with no zero byte at the end.
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes("xxOEM"));
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var tester = FormatterServices.GetUninitializedObject(typeof(HP3000BinaryDBTester));
                typeof(HP3000BinaryDBTester).GetField("_dbFileStream", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tester, stream);
                // The tester reads from the stream's current position, while the inspector's
                // ReadString below is given the address 2 instead.
                stream.Seek(2, SeekOrigin.Begin);
                // Each read runs on a task with a five-second wait, so a loop that does not stop
                // at the end of the file fails the test instead of hanging it.
                var read = Task.Run(() => typeof(HP3000BinaryDBTester).GetMethod("ReadString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tester, null));
                Assert.True(read.Wait(5000));
                Assert.Equal("OEM", read.Result);

                var inspector = FormatterServices.GetUninitializedObject(typeof(BinaryDBParcerViewModel));
                typeof(BinaryDBParcerViewModel).GetField("_binaryReader", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(inspector, new BinaryReader(stream));
                read = Task.Run(() => typeof(BinaryDBParcerViewModel).GetMethod("ReadString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inspector, new object[] { 2u }));
                Assert.True(read.Wait(5000));
                Assert.Equal("OEM", read.Result);
            }
        }

        [Fact]
        public void InspectorListsOfTheTesterAreEmptyBeforeAnyImport()
        {
            // A new inspector has imported nothing, so its lists are null rather than empty.
            var inspector = new BinaryDBParcerViewModel();
            Assert.Null(inspector.ProductList);
            Assert.Null(inspector.ParameterList);
        }

        [Fact]
        public void HeaderCountsAndAddressesLeadToTheRecordsWritten()
        {
            string path = Path.GetTempFileName();
            BHeader written = WriteDatabase(path);
            byte[] file = File.ReadAllBytes(path);

            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                var h = Read<BHeader>(r, 0);
                Assert.Equal(written.FirstMessageAddress, h.FirstMessageAddress);
                // The copy appended after the tables holds the same header.
                r.BaseStream.Seek(file.Length - 2 - Marshal.SizeOf(h), SeekOrigin.Begin);
                // The copy starts at the file length minus the two checksum bytes minus the header
                // size. The first four bytes are skipped because at the start they hold the file
                // length.
                Assert.Equal(file.Skip(4).Take(Marshal.SizeOf(h) - 4), r.ReadBytes(Marshal.SizeOf(h)).Skip(4));

                Assert.Equal("English", Text(r, Read<BLanguage>(r, h.FirstLanguageAddress).NameAddress));
                Assert.Equal("PIR", Text(r, Read<BProduct>(r, h.FirstProductAddress).NameAddress));
                Assert.Equal("Switch", Text(r, Read<BParameter>(r, h.FirstParamAddress).NameAddress));
                Assert.Equal("Off", Localized(r, Read<BMessage>(r, h.FirstMessageAddress).MessageAddress));
                Assert.Equal(h.MainMenuAddress, Read<BParentMenu>(r, h.FirstParentMenuAddress).Address);

                // OEM 2 -> its product -> group -> parameter -> type -> options, as the inspector walks them.
                var oem = Read<BOEM>(r, h.FirstOEMAddress + (uint)Marshal.SizeOf(typeof(BOEM)));
                Assert.Equal("OEM 2", Text(r, oem.NameAddress));
                Assert.Equal("G2", Text(r, oem.GenericCodeAddress));
                var oemProduct = Read<BOEMProduct>(r, oem.FirstOEMProductAddress);
                Assert.Equal("Sensor 2", Text(r, oemProduct.OEMProductNameAddress));
                // Ids 22 here and 32 below come from the loop's 20 + oem and 30 + oem for OEM 2.
                Assert.Equal((ushort)22, oemProduct.Id);
                Assert.Equal("Sensor", Localized(r, Read<BProduct>(r, oemProduct.ProductAddress).DescriptionAddress));
                var productGroup = Read<BOEMProductGroup>(r, oemProduct.OEMProductGroupAddress);
                Assert.Equal((ushort)32, productGroup.Id);
                var group = Read<BGroup>(r, productGroup.GroupAddress);
                Assert.Equal("Light", Text(r, group.HeaderAddress));
                Assert.Equal((ushort)3, group.HP2000GroupId);
                var groupParameter = Read<BOEMProductGroupParameter>(r, productGroup.FirstParameterAddress);
                Assert.Equal((ushort)2, groupParameter.DefaultValueIndex);
                Assert.Equal((ushort)1, groupParameter.Length);
                var parameter = Read<BParameter>(r, groupParameter.ParameterAddress);
                Assert.Equal("Level", Localized(r, parameter.HeadingAddress));
                var type = Read<BParameterType>(r, parameter.TypeAddress);
                Assert.Equal("OnOff", Text(r, type.NameAddress));
                // The option list holds addresses; +4 skips the first one, so the read reaches
                // option "On".
                r.BaseStream.Seek(type.FirstOptionAddress + 4, SeekOrigin.Begin);
                var option = Read<BTypeOption>(r, r.ReadUInt32());
                Assert.Equal("On", Localized(r, option.NameAddress));
                Assert.Equal((ushort)7, option.DataB);

                // Main menu -> child through the list patched at +12 -> its OEM names.
                var main = Read<BMenu>(r, h.MainMenuAddress);
                Assert.Equal("Main", Localized(r, main.NameAddress));
                // FirstChildMenuAddress leads to a list of addresses, not to a menu, so one more
                // read is needed to reach the child.
                r.BaseStream.Seek(main.FirstChildMenuAddress, SeekOrigin.Begin);
                var child = Read<BMenu>(r, r.ReadUInt32());
                Assert.Equal("Settings", Localized(r, child.NameAddress));
                Assert.Equal((ushort)6, child.TagId);
                // One BOEMMenu past the first is the entry with OEMId 11.
                var oemMenu = Read<BOEMMenu>(r, child.FistOEMBasedNameAddress + (uint)Marshal.SizeOf(typeof(BOEMMenu)));
                Assert.Equal((ushort)11, oemMenu.OEMId);
                Assert.Equal("OEM settings", Localized(r, oemMenu.NameAddress));
            }

            File.Delete(path);
        }

        [Fact]
        public void ChecksumShiftsOnRollOverAndLeavesTheStreamAtItsEnd()
        {
            // For {1, 2} the sum is 3, and the result is its negation in 16 bits, 0xFFFD.
            Assert.Equal(0xFFFD, Checksum.GetChecksum(new MemoryStream(new byte[] { 1, 2 })));

            // 257 bytes of 0xFF sum to exactly 65535; the next one rolls over: (65535 << 1) + 255
            // keeps 253 in 16 bits, and -253 is 0xFF03.
            var stream = new MemoryStream(Enumerable.Repeat((byte)0xFF, 258).ToArray());
            // Starting at 100 still gives the checksum of all 258 bytes, so the method reads from
            // the stream's start. It must also leave the stream at the end.
            stream.Position = 100;
            Assert.Equal(0xFF03, Checksum.GetChecksum(stream));
            Assert.Equal(258, stream.Position);
        }

        [Fact]
        public void PropertyHeaderWrittenToTheDeviceReadsBackTheSame()
        {
            string drive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(drive + @"\Data\Properties");
            using (var w = new BinaryWriter(File.Create(drive + @"\Data\Properties\Properties.txt")))
                new BPropertiesFileHeader { Major = 2, Minor = 5, DBVersion = 17, UpdateType = 0, ChipSerialNo = "1234567890" }.Write(w);

            var header = PropertyFileHelper.ReadPropertyFileHeader(drive);
            // The two update flags are ORed into UpdateType, which reads back as 3, while the
            // version fields and the serial survive the write.
            header.UpdateType |= Convert.ToByte(DeviceUpdateTypes.NewDatabase);
            header.UpdateType |= Convert.ToByte(DeviceUpdateTypes.NewFirmware);
            PropertyFileHelper.WritePropertyFileHeader(drive, header);

            var back = PropertyFileHelper.ReadPropertyFileHeader(drive);
            Assert.Equal("2.5.17", back.Major + "." + back.Minor + "." + back.DBVersion);
            Assert.Equal(3, back.UpdateType);
            Assert.Equal("1234567890", back.ChipSerialNo);
            Directory.Delete(drive, true);
        }
    }
}
