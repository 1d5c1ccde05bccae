/*
 * Supplies a fixed table of known product entries, each built as a DummyProd from a 32-bit Id, a
 * name, a logging flag and a trace mask, from which DummyProd derives the entry's ProdId and log
 * names. The table is an instance field, so every DummyProdUtil builds its own 30 objects, and
 * callers can change them. The last entry, named Unrecognised, has Id 0 and mask 0, so it gets
 * ProdId 0 and no supported logs.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class DummyProdUtil
    {
        /// <summary>
        /// PROD_IDS equals the count of table entries before the Unrecognised one, and TRACES the
        /// count of trace bits defined below.
        /// </summary>
        private const UInt16 PROD_IDS = 29;
        private const byte TRACES = 7;

        #region Constants

        /// <summary>
        /// These bit values must match the ones DummyProd uses to decode TraceMask, since the masks
        /// built here are read there.
        /// </summary>
        private const byte T_LUX = 0x01;
        private const byte T_PR = 0x02;
        private const byte T_SW = 0x04;
        private const byte T_IR = 0x08;
        private const byte T_D0 = 0x10;
        private const byte T_D1 = 0x20;
        private const byte T_S1 = 0x40;

        #endregion

        /// <summary>
        /// Several entries share bits 8–15 of Id, e.g. 0x01009B01, 0x01009B02 and 0x01009B03 all
        /// give ProdId 0x9B, so only the full Id tells variants apart. Low bytes don't follow row
        /// order in every group: the 0x01009Fxx rows list 01, 03, 02. Masks differ per family, e.g.
        /// the 0x0100A1xx entries set Lux, Presence, IR Inputs and D0, giving four log names, while
        /// the 0x01009Exx ones set all seven bits. AllowLogging is independent of the mask: the
        /// 0x01009Bxx and 0x01009Dxx rows share a mask but differ in it.
        /// </summary>
        public DummyProd[] DummyProds = { 
                                            new DummyProd(0x01009B01, "LS3000AR",       true, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009B02, "LS3000ARHB",     true, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009B03, "LS3000ARMB",     true, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009F01, "LS3000D",        false, T_LUX | T_PR | T_SW | T_IR | T_D1),
                                            new DummyProd(0x01009F03, "LS3000DHB",      false, T_LUX | T_PR | T_SW | T_IR | T_D1),
                                            new DummyProd(0x01009F02, "LS3000DMB",      false, T_LUX | T_PR | T_SW | T_IR | T_D1),

                                            new DummyProd(0x01009D01, "LS3000DR",       false, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009D03, "LS3000DRHB",     false, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009D02, "LS3000DRMB",     false, T_LUX | T_D1 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009C01,"LS3043AR",        true,  T_LUX | T_D0 | T_D1 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009E01, "LS3043DR",       true,  T_LUX | T_D0 | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009E02, "LS3043DRHB",     true,  T_LUX | T_D0 | T_D1 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009E03, "LS3043DRMB",     true,  T_LUX | T_D0 | T_D1 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009801, "LS3100R",        false, T_LUX | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009901, "LS3200R",        true,  T_LUX | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009902, "LS3200RIP",      true,  T_LUX | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009904, "LS3200RHB",      true,  T_LUX | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009903, "LS3200RMB",      true,  T_LUX | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x01009A01, "LS3243R",        true,  T_LUX | T_D0 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009A02, "LS3243RHB",      true,  T_LUX | T_D0 | T_S1 | T_PR | T_SW | T_IR),
                                            new DummyProd(0x01009A03, "LS3243RMB",      true,  T_LUX | T_D0 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x0100A101, "LS3260",         true,  T_LUX | T_PR | T_IR | T_D0),
                                            new DummyProd(0x0100A103, "LS3260HB",       true,  T_LUX | T_PR | T_IR | T_D0),
                                            new DummyProd(0x0100A102, "LS3260MB",       true,  T_LUX | T_PR | T_IR | T_D0),

                                            new DummyProd(0x0100A201, "LS3270",         true,  T_LUX | T_SW | T_PR | T_IR | T_D0),

                                            new DummyProd(0x0100A301, "LS3283R",        true,  T_LUX | T_D0 | T_S1 | T_PR | T_SW | T_IR),

                                            new DummyProd(0x0100A501, "LS3340A",        true,  T_LUX | T_D0 | T_D1 | T_S1 | T_SW | T_IR),

                                            new DummyProd(0x0100A401, "LS3340DF",       true,  T_LUX | T_D0 | T_D1 | T_S1 | T_SW | T_IR),

                                            new DummyProd(0x0100A601, "LS3360F",        true,  T_LUX | T_IR | T_D0),

                                            new DummyProd(0x00000000, "Unrecognised",   false,  0)
                                        };
    }
}
