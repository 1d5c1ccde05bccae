/*
 * Defines a base for records that write and read themselves through a BinaryWriter and
 * BinaryReader. Its protected helpers narrow booleans and 32-bit numbers to single bytes, so each
 * derived record can write its fields one after another.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public abstract class BSerializer
    {
        public abstract void Write(BinaryWriter binaryWriter);
        public abstract void Read(BinaryReader binaryReader);

        protected void WriteUInt16(BinaryWriter binaryWriter, UInt16 number)
        {
            // BinaryWriter writes the value as two little-endian bytes.
            binaryWriter.Write(number);
        }

        protected void WriteByte(BinaryWriter binaryWriter, Boolean? data)
        {
            // A null value writes 0, the same byte as false; true writes 1.
            binaryWriter.Write(data.HasValue ? Convert.ToByte(data.Value) : Convert.ToByte(0));
        }

        protected void WriteByte(BinaryWriter binaryWriter, Boolean data)
        {
            binaryWriter.Write(Convert.ToByte(data));
        }

        protected void WriteByte(BinaryWriter binaryWriter, UInt32? data)
        {
            // A null value writes 0. Values above 255 make Convert.ToByte throw OverflowException;
            // for example, 300 throws instead of writing a byte.
            binaryWriter.Write(data.HasValue ? Convert.ToByte(data.Value) : Convert.ToByte(0));
        }

        protected void WriteByte(BinaryWriter binaryWriter, UInt32 data)
        {
            binaryWriter.Write(Convert.ToByte(data));
        }
    }
}
