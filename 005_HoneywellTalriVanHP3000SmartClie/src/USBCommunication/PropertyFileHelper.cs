using System;
using System.IO;
using System.Text;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// The device's property header at the start of Data\Properties\Properties.txt (binary despite
    /// the name): firmware Major, Minor (bytes), DBVersion (UInt16), UpdateType (byte, the
    /// DeviceUpdateTypes flags the device acts on after eject) and the chip serial number as a
    /// NUL-terminated ASCII string.
    /// </summary>
    public class BPropertiesFileHeader : BSerializer
    {
        public byte Major;
        public byte Minor;
        public UInt16 DBVersion;
        public byte UpdateType;
        public string ChipSerialNo;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Major);
            binaryWriter.Write(Minor);
            WriteUInt16(binaryWriter, DBVersion);
            binaryWriter.Write(UpdateType);
            binaryWriter.Write(Encoding.ASCII.GetBytes((ChipSerialNo ?? string.Empty) + "\0"));
        }

        public override void Read(BinaryReader binaryReader)
        {
            Major = binaryReader.ReadByte();
            Minor = binaryReader.ReadByte();
            DBVersion = binaryReader.ReadUInt16();
            UpdateType = binaryReader.ReadByte();

            StringBuilder serial = new StringBuilder();
            int data;
            while ((data = binaryReader.BaseStream.ReadByte()) > 0)
                serial.Append((char)data);

            // A device without a serial number has none to key its folders by.
            ChipSerialNo = serial.Length > 0 ? serial.ToString() : null;
        }
    }

    public static class PropertyFileHelper
    {
        /// <summary>
        /// drive is the device's disk name, such as "E:".
        /// </summary>
        public static BPropertiesFileHeader ReadPropertyFileHeader(string drive)
        {
            BPropertiesFileHeader header = new BPropertiesFileHeader();

            using (BinaryReader binaryReader = new BinaryReader(new FileStream(drive + AppConstants.PROPERTY_FILE_NAME, FileMode.Open, FileAccess.Read)))
            {
                header.Read(binaryReader);
            }

            return header;
        }

        /// <summary>
        /// Overwrites the header in place at the start of the existing file.
        /// </summary>
        public static void WritePropertyFileHeader(string drive, BPropertiesFileHeader header)
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(new FileStream(drive + AppConstants.PROPERTY_FILE_NAME, FileMode.Open)))
            {
                header.Write(binaryWriter);
            }
        }
    }
}
