using System;
using System.IO;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public static class Checksum
    {
        /// <summary>
        /// Sums every byte of the stream from offset 0 into 16 bits; when an addition would pass
        /// 65535 the running sum is shifted left before the byte is added. Returns the two's
        /// complement. The stream is left at its end, so a writer appends after it.
        /// </summary>
        public static ushort GetChecksum(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);

            ushort checksum = 0;
            int data;

            while ((data = stream.ReadByte()) != -1)
            {
                if (checksum + data > UInt16.MaxValue)
                    checksum = (ushort)((checksum << 1) + data);
                else
                    checksum = (ushort)(checksum + data);
            }

            return (ushort)(~checksum + 1);
        }
    }
}
