/*
 * Describes one product entry: a 32-bit Id, a name, a logging flag and a trace bit mask, with
 * ProdId taken from Id and a list of log names built from the mask at construction.
 */
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class DummyProd
    {
        #region Constants

        private const byte T_LUX = 0x01;
        private const byte T_PR = 0x02;
        private const byte T_SW = 0x04;
        private const byte T_IR = 0x08;
        private const byte T_D0 = 0x10;
        private const byte T_D1 = 0x20;
        private const byte T_S1 = 0x40;

        #endregion

        public uint Id;
        public ushort ProdId;
        public string Name;
        public bool AllowLogging;
        public byte TraceMask;
        private List<string> _supportedLogs;

        #region Properties

        /// <summary>
        /// Reads TraceMask on each call, so later writes to the public field show here, unlike
        /// SupportedLogs.
        /// </summary>
        public bool IsT_LUXSet
        {
            get { return Convert.ToBoolean(TraceMask & T_LUX); }
        }

        public bool IsT_S1Set
        {
            get { return Convert.ToBoolean(TraceMask & T_S1); }
        }

        public List<string> SupportedLogs
        {
            get
            {
                return _supportedLogs;
            }
        }

        #endregion

        public DummyProd(uint Id, string Name, bool AllowLogging, byte TraceMask)
        {
            // ProdId is bits 8–15 of Id: 0x01009B01 >> 8 is 0x01009B, masked to 0x9B; the mask
            // keeps the value within ushort range.
            this.ProdId = Convert.ToUInt16((Id >> 8) & 0xFF);
            this.Id = Id;
            this.Name = Name;
            this.AllowLogging = AllowLogging;
            this.Id = Id;
            this.TraceMask = TraceMask;

            // Names are added in bit order, not input order: mask 0x23 gives Lux, Presence, D1,
            // and a zero mask leaves the list empty.
            _supportedLogs = new List<string>();
            if (Convert.ToBoolean(TraceMask & T_LUX)) _supportedLogs.Add("Lux");
            if (Convert.ToBoolean(TraceMask & T_PR)) _supportedLogs.Add("Presence");
            if (Convert.ToBoolean(TraceMask & T_SW)) _supportedLogs.Add("Switch Inputs");
            if (Convert.ToBoolean(TraceMask & T_IR)) _supportedLogs.Add("IR Inputs");
            if (Convert.ToBoolean(TraceMask & T_D0)) _supportedLogs.Add("D0");
            if (Convert.ToBoolean(TraceMask & T_D1)) _supportedLogs.Add("D1");
            if (Convert.ToBoolean(TraceMask & T_S1)) _supportedLogs.Add("S1");
        }
    }
}
