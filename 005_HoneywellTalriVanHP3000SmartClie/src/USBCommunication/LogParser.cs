/*
 * Binary layouts of a device sensor log, read field by field with BinaryReader, plus the NGLogFile
 * container and a single-bit helper. Each Read method must consume bytes in exactly the on-disk
 * order, because the next structure starts where the previous read stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class StLogCfg
    {
        public uint u32init;
        public byte u8ver;
        public byte u8reserved;
        public ushort u16logsize;
        public uint u32SlotPeriod;
        public uint[] u32totalTime = new uint[4];
        public byte u8resetEvents;
        public byte u8logState;
        public ushort u16recordIx;
        public uint LogVersion;
        public uint SensorId;
        public uint ProductId;
        public uint Reserved;
        public uint[] u32reserved = new uint[8];
        /// <summary>
        /// Reads 80 bytes. The four identifier words come first even though they are declared last,
        /// so records start at offset 80.
        /// </summary>
        public void Read(BinaryReader binaryReader)
        {
            this.LogVersion = binaryReader.ReadUInt32();
            this.SensorId = binaryReader.ReadUInt32();
            this.ProductId = binaryReader.ReadUInt32();
            this.Reserved = binaryReader.ReadUInt32();
            this.u32init = binaryReader.ReadUInt32();
            this.u8ver = binaryReader.ReadByte();
            this.u8reserved = binaryReader.ReadByte();
            this.u16logsize = binaryReader.ReadUInt16();
            // LogConverter's _RearrangeList adds this to a running total per record and divides by
            // 60 for minutes, so the period is treated as seconds.
            this.u32SlotPeriod = binaryReader.ReadUInt32();
            for (int i = 0; i < u32totalTime.Length; i++)
            {
                this.u32totalTime[i] = binaryReader.ReadUInt32();
            }
            this.u8resetEvents = binaryReader.ReadByte();
            this.u8logState = binaryReader.ReadByte();
            this.u16recordIx = binaryReader.ReadUInt16();
            for (int i = 0; i < u32reserved.Length; i++)
            {
                this.u32reserved[i] = binaryReader.ReadUInt32();
            }
        }
    }

    /// <summary>
    /// One 4-byte log record. Time, TimeStamp and Lux are not in the file; LogConverter fills them
    /// when it orders the records.
    /// </summary>
    public class StLogRecord
    {
        public long Time;
        public DateTime TimeStamp;
        public Int64 Lux;
        public byte flag;
        public byte[] u8Level = new byte[2];
        public byte u8Lux;

        /// <summary>
        /// Bits 0–5 of flag are separate single-bit flags, each returned as 0 or 1.
        /// </summary>
        public byte bFreeRecord
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 0));
            }
        }
        public byte bOccupancy
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 1));
            }
        }
        public byte bSwitch
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 2));
            }
        }
        public byte bIRcommand
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 3));
            }
        }
        public byte bIntChanged
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 4));
            }

        }

        public byte bPowerReset
        {
            get
            {
                return Convert.ToByte(BitUtility.GetBit(flag, 5));
            }

        }
        public byte bLevelS1
        {
            get
            {
                // Bits 7 and 6 form a two-bit value. For example, a flag of 0xC0 gives 3, 0x80
                // gives 2 and 0x40 gives 1.
                return Convert.ToByte(Convert.ToByte(BitUtility.GetBit(flag, 7) << 1) | BitUtility.GetBit(flag, 6));
            }

        }

        public void Read(BinaryReader binaryReader)
        {
            flag = binaryReader.ReadByte();
            u8Level[0] = binaryReader.ReadByte();
            u8Level[1] = binaryReader.ReadByte();
            u8Lux = binaryReader.ReadByte();
        }
    }

    public class StCumLog
    {
        public uint u32occupiedCount;
        public uint u32sumArcPower;
        public uint u32sumCount;
        public ushort u16rescueEvents;
        public ushort u16walkThrEvents;
        public uint[] u32reserved = new uint[4];

        /// <summary>
        /// Reads 32 bytes: three 32-bit counters, two 16-bit event counts and four reserved words.
        /// </summary>
        public void Read(BinaryReader binaryReader)
        {
            this.u32occupiedCount = binaryReader.ReadUInt32();
            this.u32sumArcPower = binaryReader.ReadUInt32();
            this.u32sumCount = binaryReader.ReadUInt32();
            this.u16rescueEvents = binaryReader.ReadUInt16();
            this.u16walkThrEvents = binaryReader.ReadUInt16();
            this.u32reserved[0] = binaryReader.ReadUInt32();
            this.u32reserved[1] = binaryReader.ReadUInt32();
            this.u32reserved[2] = binaryReader.ReadUInt32();
            this.u32reserved[3] = binaryReader.ReadUInt32();
        }
    }
    public class NGLogFile
    {
        public StLogCfg LogHeader;
        public List<StLogRecord> Records;
        public List<StCumLog> ExtendedLog;
        /// <summary>
        /// CSV_ExportLastLog fills this with the entry matching the product id, or with the list's
        /// last entry if none matches.
        /// </summary>
        public DummyProd LogForProduct;
    }

    public static class BitUtility
    {
        /// <summary>
        /// Returns bit bitNumber of b as 0 or 1, where bit 0 is the least significant. For example,
        /// GetBit(0x05, 2) gives 1.
        /// </summary>
        public static byte GetBit(this byte b, int bitNumber)
        {
            return Convert.ToByte((b >> bitNumber) & 1);
        }
    }
}
