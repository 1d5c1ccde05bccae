/*
 * Reads a binary database file through one BinaryReader whose position is shared by all methods.
 * The constructor opens the file, reads a header holding absolute offsets for the OEM table, main
 * menu and first group, and then calls ReadOEMs. Each reader method seeks to an offset from the
 * header or from a record before reading, so the header must be read first.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class HP3000BinaryDBParser
    {
        /// <summary>
        /// Filled in the constructor; its offsets drive every later seek.
        /// </summary>
        private BHeader _header = new BHeader();

        private FileStream _dbFileStream;
        private BinaryReader _binaryReader;
        private ASCIIEncoding _ascii;

        private List<BOEM> _boemList;
        private List<BMenu> _bMenuList;

        public HP3000BinaryDBParser()
        {
            var dbFilePath = @"C:\Users\user01\Desktop\test.data";
            // A missing file throws FileNotFoundException; none is created in its place.
            _dbFileStream = new FileStream(dbFilePath, FileMode.Open);
            _binaryReader = new BinaryReader(_dbFileStream);
            _header.Read(_binaryReader);
            ReadOEMs();
        }

        public void ReadOEMs()
        {
            _boemList = new List<BOEM>();

            // OEM records are fixed-size and back to back. For example, with FirstOEMAddress 100
            // and a record size of 8, OEM 2 starts at 100 + 2 * 8 = 116.
            for (var i = 0; i < _header.OEMCount; i++)
            {
                // OEM i is sought from FirstOEMAddress each time, because reading the previous
                // OEM's products moved the reader.
                _binaryReader.BaseStream.Seek(_header.FirstOEMAddress + i * Marshal.SizeOf(typeof(BOEM)), SeekOrigin.Begin);
                var boem = new BOEM();
                boem.Read(_binaryReader);
                _boemList.Add(boem);

                // Each product Read advances the reader, so the products of this OEM are read one
                // after another from its own start address.
                _binaryReader.BaseStream.Seek(boem.FirstOEMProductAddress, SeekOrigin.Begin);
                for (var j = 0; j < boem.OEMProductCount; j++)
                {
                    var bOemProduct = new BOEMProduct();
                    bOemProduct.Read(_binaryReader);
                }
            }
        }


        public void ReadMenus()
        {
            _bMenuList = new List<BMenu>();

            _binaryReader.BaseStream.Seek(_header.MainMenuAddress, SeekOrigin.Begin);

            var mainMenu = new BMenu();
            mainMenu.Read(_binaryReader);

            // The main menu's NameAddress leads to a 32-bit offset, and that offset leads to the
            // string, so the name is reached through two seeks.
            _binaryReader.BaseStream.Seek(mainMenu.NameAddress, SeekOrigin.Begin);

            var addressOFString = _binaryReader.ReadUInt32();
            _binaryReader.BaseStream.Seek(addressOFString, SeekOrigin.Begin);
            var ass = ReadString();
        }

        public void ReadGroups()
        {
            _binaryReader.BaseStream.Seek(_header.FirstGroupAddress, SeekOrigin.Begin);
            var group = new BGroup();
            group.Read(_binaryReader);
            // Unlike the menu's, the group's NameAddress points straight at the string.
            _binaryReader.BaseStream.Seek(group.NameAddress, SeekOrigin.Begin);
            var name = ReadString();

        }

        /// <summary>
        /// Reads one byte at a time from the current position until a zero byte or the end of the
        /// stream. For example, the bytes 41 42 00 give "AB" and leave the reader after the zero.
        /// </summary>
        private string ReadString()
        {
            var fromFileByte = new List<byte>();
            var nodeByte = new byte[1];

            while (true)
            {
                // Stream.Read returns 0 at the end of the stream, so a string with no terminator
                // returns the bytes read so far.
                if (_binaryReader.BaseStream.Read(nodeByte, 0, 1) == 0)
                {
                    break;
                }
                // The zero terminator is consumed but never added to the result.
                if (Encoding.UTF8.GetString(nodeByte) == "\0")
                {
                    break;
                }
                fromFileByte.Add(nodeByte[0]);
            }
            return Encoding.UTF8.GetString(fromFileByte.ToArray());
        }
    }
}
