/*
 * Defines the fixed-size records of the binary database file and serializes each one to a
 * BinaryWriter and back from a BinaryReader. The header record holds counts and start addresses
 * for the tables. The other records refer to names, texts and related records through 32-bit
 * addresses rather than holding them inline. Every record pairs a Write with a Read that visit the
 * same fields in the same order, so bytes written by one are read back field for field by the
 * other. Pack = 1 removes alignment padding; without it, records such as BGroup would gain hidden
 * bytes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    // The records of HP3000DB.dat. Each Write emits its fields in declaration order, so the bytes
    // written equal Marshal.SizeOf of the record; all numbers are little endian.

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BHeader : BSerializer
    {
        /// <summary>
        /// The header is 52 bytes, with FileSize at byte 0. Each count sits just before the address
        /// of its table's first record, e.g. OEMCount at byte 6 and FirstOEMAddress at byte 8.
        /// MainMenuAddress, at byte 36, is the one address with no count beside it.
        /// </summary>
        public UInt32 FileSize;
        /// <summary>
        /// Its range is 0 to 65535, and it starts at byte 4, right after FileSize.
        /// </summary>
        public UInt16 DBVersionNumber;
        public UInt16 OEMCount;
        public UInt32 FirstOEMAddress;
        public UInt16 ProductCount;
        public UInt32 FirstProductAddress;
        public UInt16 GroupCount;
        public UInt32 FirstGroupAddress;
        public UInt16 ParameterCount;
        public UInt32 FirstParamAddress;
        public UInt16 LanguageCount;
        public UInt32 FirstLanguageAddress;
        public UInt32 MainMenuAddress;
        public UInt16 ParentMenuCount;
        public UInt32 FirstParentMenuAddress;
        public UInt16 MessageCount;
        public UInt32 FirstMessageAddress;

        /// <summary>
        /// The order of these lines fixes the byte offsets that readers rely on. Swapping OEMCount
        /// and FirstOEMAddress, for example, would put the address at byte 6 instead of 8 and shift
        /// nothing else, but every reader would then misread both fields.
        /// </summary>
        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(FileSize);
            WriteUInt16(binaryWriter, DBVersionNumber);
            WriteUInt16(binaryWriter, OEMCount);
            binaryWriter.Write(FirstOEMAddress);
            WriteUInt16(binaryWriter, ProductCount);
            binaryWriter.Write(FirstProductAddress);
            WriteUInt16(binaryWriter, GroupCount);
            binaryWriter.Write(FirstGroupAddress);
            WriteUInt16(binaryWriter, ParameterCount);
            binaryWriter.Write(FirstParamAddress);
            WriteUInt16(binaryWriter, LanguageCount);
            binaryWriter.Write(FirstLanguageAddress);
            binaryWriter.Write(MainMenuAddress);
            WriteUInt16(binaryWriter, ParentMenuCount);
            binaryWriter.Write(FirstParentMenuAddress);
            WriteUInt16(binaryWriter, MessageCount);
            binaryWriter.Write(FirstMessageAddress);
        }

        /// <summary>
        /// Must mirror Write line for line. BinaryReader throws EndOfStreamException if the stream
        /// ends inside the 52 bytes, and the fields read before that point stay assigned.
        /// </summary>
        public override void Read(BinaryReader binaryReader)
        {
            FileSize = binaryReader.ReadUInt32();
            DBVersionNumber = binaryReader.ReadUInt16();
            OEMCount = binaryReader.ReadUInt16();
            FirstOEMAddress = binaryReader.ReadUInt32();
            ProductCount = binaryReader.ReadUInt16();
            FirstProductAddress = binaryReader.ReadUInt32();
            GroupCount = binaryReader.ReadUInt16();
            FirstGroupAddress = binaryReader.ReadUInt32();
            ParameterCount = binaryReader.ReadUInt16();
            FirstParamAddress = binaryReader.ReadUInt32();
            LanguageCount = binaryReader.ReadUInt16();
            FirstLanguageAddress = binaryReader.ReadUInt32();
            MainMenuAddress = binaryReader.ReadUInt32();
            ParentMenuCount = binaryReader.ReadUInt16();
            FirstParentMenuAddress = binaryReader.ReadUInt32();
            MessageCount = binaryReader.ReadUInt16();
            FirstMessageAddress = binaryReader.ReadUInt32();
        }
    }

    /// <summary>
    /// 4 bytes, holding only the address of the language's name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BLanguage : BSerializer
    {
        public UInt32 NameAddress;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
        }
    }

    /// <summary>
    /// 15 bytes: NameAddress at 0, HeaderAddress 4, GroupTypeId 8, Id 10, IsAsset 12 and
    /// HP2000GroupId 13. Without Pack = 1 the last UInt16 would be aligned to byte 14, and SizeOf
    /// would report 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BGroup : BSerializer
    {
        public UInt32 NameAddress;
        public UInt32 HeaderAddress;
        public UInt16 GroupTypeId;
        public UInt16 Id;
        /// <summary>
        /// A Byte rather than a bool, so it takes exactly one byte in the record and can hold 0 to
        /// 255.
        /// </summary>
        public Byte IsAsset;
        public UInt16 HP2000GroupId;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(HeaderAddress);
            WriteUInt16(binaryWriter, GroupTypeId);
            WriteUInt16(binaryWriter, Id);
            binaryWriter.Write(IsAsset);
            WriteUInt16(binaryWriter, HP2000GroupId);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            HeaderAddress = binaryReader.ReadUInt32();
            GroupTypeId = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
            // ReadByte matches the single byte that Write put out for IsAsset. Reading it as
            // UInt16 would start HP2000GroupId one byte late.
            IsAsset = binaryReader.ReadByte();
            HP2000GroupId = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// The English address comes first: readers take the first 4 bytes as the text's address.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BLocalizationData : BSerializer
    {
        /// <summary>
        /// 12 bytes: for a record at address A, the German text's address is at A + 4 and the Dutch
        /// one at A + 8.
        /// </summary>
        public UInt32 EnglishDataAddress;
        public UInt32 GermanDataAddress;
        public UInt32 DutchDataAddress;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(EnglishDataAddress);
            binaryWriter.Write(GermanDataAddress);
            binaryWriter.Write(DutchDataAddress);
        }

        public override void Read(BinaryReader binaryReader)
        {
            EnglishDataAddress = binaryReader.ReadUInt32();
            GermanDataAddress = binaryReader.ReadUInt32();
            DutchDataAddress = binaryReader.ReadUInt32();
        }
    }

    /// <summary>
    /// 12 bytes: NameAddress at 0, then Id, Value, DataA and DataB at 4, 6, 8 and 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BTypeOption : BSerializer
    {
        public UInt32 NameAddress;
        public UInt16 Id;
        public UInt16 Value;
        public UInt16 DataA;
        public UInt16 DataB;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            WriteUInt16(binaryWriter, Id);
            WriteUInt16(binaryWriter, Value);
            WriteUInt16(binaryWriter, DataA);
            WriteUInt16(binaryWriter, DataB);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            Id = binaryReader.ReadUInt16();
            Value = binaryReader.ReadUInt16();
            DataA = binaryReader.ReadUInt16();
            DataB = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// 12 bytes: NameAddress 0, FirstOptionAddress 4, OptionCount 8 and Id 10. The count pairs with
    /// the first address in the same way the header's tables do.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BParameterType : BSerializer
    {
        public UInt32 NameAddress;
        public UInt32 FirstOptionAddress;
        public UInt16 OptionCount;
        public UInt16 Id;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(FirstOptionAddress);
            WriteUInt16(binaryWriter, OptionCount);
            WriteUInt16(binaryWriter, Id);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            FirstOptionAddress = binaryReader.ReadUInt32();
            OptionCount = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// 18 bytes: four 32-bit addresses at 0, 4, 8 and 12, then the 16-bit Id at 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BParameter : BSerializer
    {
        public UInt32 NameAddress;
        public UInt32 HeadingAddress;
        public UInt32 HelpAddress;
        public UInt32 TypeAddress;
        public UInt16 Id;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(HeadingAddress);
            binaryWriter.Write(HelpAddress);
            binaryWriter.Write(TypeAddress);
            WriteUInt16(binaryWriter, Id);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            HeadingAddress = binaryReader.ReadUInt32();
            HelpAddress = binaryReader.ReadUInt32();
            TypeAddress = binaryReader.ReadUInt32();
            Id = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// 19 bytes: NameAddress 0, DescriptionAddress 4, Id 8, ByteCount 10, ProductId 12, Frills 13,
    /// CategoryId 14, AllowLogging 16, TraceMask 17 and SKUDetail 18.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BProduct : BSerializer
    {
        public UInt32 NameAddress;
        public UInt32 DescriptionAddress;
        public UInt16 Id;
        public UInt16 ByteCount;
        /// <summary>
        /// ProductId is a Byte while Id is a UInt16, so ProductId holds only 0 to 255.
        /// </summary>
        public Byte ProductId;
        public Byte Frills;
        public UInt16 CategoryId;
        public Byte AllowLogging;
        public Byte TraceMask;
        public Byte SKUDetail;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(DescriptionAddress);
            WriteUInt16(binaryWriter, Id);
            WriteUInt16(binaryWriter, ByteCount);
            binaryWriter.Write(ProductId);
            binaryWriter.Write(Frills);
            WriteUInt16(binaryWriter, CategoryId);
            binaryWriter.Write(AllowLogging);
            binaryWriter.Write(TraceMask);
            binaryWriter.Write(SKUDetail);
        }

        public override void Read(BinaryReader binaryReader)
        {
            // The three single-byte reads at the end must stay ReadByte. A ReadUInt16 there would
            // consume a byte past this record's 19.
            NameAddress = binaryReader.ReadUInt32();
            DescriptionAddress = binaryReader.ReadUInt32();
            Id = binaryReader.ReadUInt16();
            ByteCount = binaryReader.ReadUInt16();
            ProductId = binaryReader.ReadByte();
            Frills = binaryReader.ReadByte();
            CategoryId = binaryReader.ReadUInt16();
            AllowLogging = binaryReader.ReadByte();
            TraceMask = binaryReader.ReadByte();
            SKUDetail = binaryReader.ReadByte();
        }
    }

    /// <summary>
    /// 26 bytes: ParameterAddress at 0. GroupId, ParameterId, Id, Offset_A, Offset_B, Mask_A,
    /// Mask_B and MemoryBank follow from 4 to 18 in steps of 2. Then come AccessibilityLevel 20,
    /// DefaultValueIndex 21, AssetType 23 and Length 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BOEMProductGroupParameter : BSerializer
    {
        public UInt32 ParameterAddress;
        public UInt16 GroupId;
        public UInt16 ParameterId;
        public UInt16 Id;
        public UInt16 Offset_A;
        public UInt16 Offset_B;
        public UInt16 Mask_A;
        public UInt16 Mask_B;
        public UInt16 MemoryBank;
        public Byte AccessibilityLevel;
        /// <summary>
        /// Starts at the odd offset 21. With default packing it would move to 22, AssetType to 24
        /// and Length to 26, and SizeOf would grow from 26 to 28.
        /// </summary>
        public UInt16 DefaultValueIndex;
        public Byte AssetType;
        public UInt16 Length;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(ParameterAddress);
            WriteUInt16(binaryWriter, GroupId);
            WriteUInt16(binaryWriter, ParameterId);
            WriteUInt16(binaryWriter, Id);
            WriteUInt16(binaryWriter, Offset_A);
            WriteUInt16(binaryWriter, Offset_B);
            WriteUInt16(binaryWriter, Mask_A);
            WriteUInt16(binaryWriter, Mask_B);
            WriteUInt16(binaryWriter, MemoryBank);
            binaryWriter.Write(AccessibilityLevel);
            WriteUInt16(binaryWriter, DefaultValueIndex);
            binaryWriter.Write(AssetType);
            WriteUInt16(binaryWriter, Length);
        }

        /// <summary>
        /// Reads the 26 bytes in Write's order. A field added to only one of the two methods would
        /// shift every later field here and every record read after this one.
        /// </summary>
        public override void Read(BinaryReader binaryReader)
        {
            ParameterAddress = binaryReader.ReadUInt32();
            GroupId = binaryReader.ReadUInt16();
            ParameterId = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
            Offset_A = binaryReader.ReadUInt16();
            Offset_B = binaryReader.ReadUInt16();
            Mask_A = binaryReader.ReadUInt16();
            Mask_B = binaryReader.ReadUInt16();
            MemoryBank = binaryReader.ReadUInt16();
            AccessibilityLevel = binaryReader.ReadByte();
            DefaultValueIndex = binaryReader.ReadUInt16();
            AssetType = binaryReader.ReadByte();
            Length = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// 18 bytes: GroupAddress 0, FirstParameterAddress 4, ParameterCount 8, then OEMId, ProductId,
    /// GroupId and Id at 10, 12, 14 and 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BOEMProductGroup : BSerializer
    {
        public UInt32 GroupAddress;
        public UInt32 FirstParameterAddress;
        public UInt16 ParameterCount;
        public UInt16 OEMId;
        public UInt16 ProductId;
        public UInt16 GroupId;
        public UInt16 Id;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GroupAddress);
            binaryWriter.Write(FirstParameterAddress);
            WriteUInt16(binaryWriter, ParameterCount);
            WriteUInt16(binaryWriter, OEMId);
            WriteUInt16(binaryWriter, ProductId);
            WriteUInt16(binaryWriter, GroupId);
            WriteUInt16(binaryWriter, Id);
        }

        public override void Read(BinaryReader binaryReader)
        {
            // GroupAddress, an address at byte 0, and GroupId, a 16-bit id at byte 14, are
            // separate fields; each is read from its own slot.
            GroupAddress = binaryReader.ReadUInt32();
            FirstParameterAddress = binaryReader.ReadUInt32();
            ParameterCount = binaryReader.ReadUInt16();
            OEMId = binaryReader.ReadUInt16();
            ProductId = binaryReader.ReadUInt16();
            GroupId = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
        }
    }

    /// <summary>
    /// 22 bytes: ProductAddress 0, OEMProductNameAddress 4, OEMProductGroupAddress 8,
    /// OEMProductGroupCount 12, OEMId 14, ProductId 16, Id 18, ProdId 20 and Frills 21.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BOEMProduct : BSerializer
    {
        public UInt32 ProductAddress;
        public UInt32 OEMProductNameAddress;
        public UInt32 OEMProductGroupAddress;
        public UInt16 OEMProductGroupCount;
        public UInt16 OEMId;
        public UInt16 ProductId;
        public UInt16 Id;
        /// <summary>
        /// ProdId is a one-byte field separate from the 16-bit ProductId at byte 16, and each is
        /// written in its own slot.
        /// </summary>
        public Byte ProdId;
        public Byte Frills;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(ProductAddress);
            binaryWriter.Write(OEMProductNameAddress);
            binaryWriter.Write(OEMProductGroupAddress);
            WriteUInt16(binaryWriter, OEMProductGroupCount);
            WriteUInt16(binaryWriter, OEMId);
            WriteUInt16(binaryWriter, ProductId);
            WriteUInt16(binaryWriter, Id);
            binaryWriter.Write(ProdId);
            binaryWriter.Write(Frills);
        }

        public override void Read(BinaryReader binaryReader)
        {
            ProductAddress = binaryReader.ReadUInt32();
            OEMProductNameAddress = binaryReader.ReadUInt32();
            OEMProductGroupAddress = binaryReader.ReadUInt32();
            OEMProductGroupCount = binaryReader.ReadUInt16();
            OEMId = binaryReader.ReadUInt16();
            ProductId = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
            ProdId = binaryReader.ReadByte();
            Frills = binaryReader.ReadByte();
        }
    }

    /// <summary>
    /// 25 bytes: four addresses at 0, 4, 8 and 12, then OEMProductCount 16, Id 18,
    /// GenericCodeAddress 20 and DefaultLanguageId 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BOEM : BSerializer
    {
        public UInt32 NameAddress;
        public UInt32 SplashScreenAddress;
        public UInt32 VersionTextAddress;
        public UInt32 FirstOEMProductAddress;
        public UInt16 OEMProductCount;
        public UInt16 Id;
        public UInt32 GenericCodeAddress;
        /// <summary>
        /// The record ends on this byte at offset 24. Default packing would pad the 25 bytes out to
        /// 28, so Pack = 1 is what keeps SizeOf at 25.
        /// </summary>
        public Byte DefaultLanguageId;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(SplashScreenAddress);
            binaryWriter.Write(VersionTextAddress);
            binaryWriter.Write(FirstOEMProductAddress);
            WriteUInt16(binaryWriter, OEMProductCount);
            WriteUInt16(binaryWriter, Id);
            binaryWriter.Write(GenericCodeAddress);
            binaryWriter.Write(DefaultLanguageId);
        }

        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            SplashScreenAddress = binaryReader.ReadUInt32();
            VersionTextAddress = binaryReader.ReadUInt32();
            FirstOEMProductAddress = binaryReader.ReadUInt32();
            OEMProductCount = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
            GenericCodeAddress = binaryReader.ReadUInt32();
            // Read as one byte, range 0 to 255, and it is the last of the 25 bytes.
            DefaultLanguageId = binaryReader.ReadByte();
        }
    }

    /// <summary>
    /// FirstChildMenuAddress must stay at byte 12: the writer patches it there.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BMenu : BSerializer
    {
        /// <summary>
        /// 30 bytes: addresses at 0, 4, 8 and 12, six UInt16 fields from 16 to 26, then
        /// HasOEMSpecificName at 28 and IsEnabled at 29.
        /// </summary>
        public UInt32 NameAddress;
        public UInt32 HelpTextAddress;
        public UInt32 FistOEMBasedNameAddress;
        /// <summary>
        /// A field inserted above this one, or one made wider, moves it off byte 12. The patch
        /// would then overwrite a different field.
        /// </summary>
        public UInt32 FirstChildMenuAddress;
        public UInt16 ChildMenuCount;
        public UInt16 TagId;
        public UInt16 AccessibilityLevelId;
        public UInt16 Id;
        public UInt16 Value;
        public UInt16 OEMNameCount;
        public Byte HasOEMSpecificName;
        public Byte IsEnabled;

        public override void Write(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NameAddress);
            binaryWriter.Write(HelpTextAddress);
            binaryWriter.Write(FistOEMBasedNameAddress);
            binaryWriter.Write(FirstChildMenuAddress);
            WriteUInt16(binaryWriter, ChildMenuCount);
            WriteUInt16(binaryWriter, TagId);
            WriteUInt16(binaryWriter, AccessibilityLevelId);
            WriteUInt16(binaryWriter, Id);
            WriteUInt16(binaryWriter, Value);
            WriteUInt16(binaryWriter, OEMNameCount);
            binaryWriter.Write(HasOEMSpecificName);
            binaryWriter.Write(IsEnabled);
        }

        /// <summary>
        /// Reads the 30 bytes in Write's order, so FirstChildMenuAddress comes from byte 12, the
        /// place the writer patches.
        /// </summary>
        public override void Read(BinaryReader binaryReader)
        {
            NameAddress = binaryReader.ReadUInt32();
            HelpTextAddress = binaryReader.ReadUInt32();
            FistOEMBasedNameAddress = binaryReader.ReadUInt32();
            FirstChildMenuAddress = binaryReader.ReadUInt32();
            ChildMenuCount = binaryReader.ReadUInt16();
            TagId = binaryReader.ReadUInt16();
            AccessibilityLevelId = binaryReader.ReadUInt16();
            Id = binaryReader.ReadUInt16();
            Value = binaryReader.ReadUInt16();
            OEMNameCount = binaryReader.ReadUInt16();
            HasOEMSpecificName = binaryReader.ReadByte();
            IsEnabled = binaryReader.ReadByte();
        }
    }

    /// <summary>
    /// 6 bytes: OEMId at 0 and NameAddress at 2. Default packing would push NameAddress to 4 and
    /// make the record 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BOEMMenu : BSerializer
    {
        public UInt16 OEMId;
        public UInt32 NameAddress;

        public override void Write(BinaryWriter binaryWriter)
        {
            // Here the 16-bit id comes before the 32-bit address, unlike the address-first records
            // above, and Read must keep that order.
            WriteUInt16(binaryWriter, OEMId);
            binaryWriter.Write(NameAddress);
        }

        public override void Read(BinaryReader binaryReader)
        {
            OEMId = binaryReader.ReadUInt16();
            NameAddress = binaryReader.ReadUInt32();
        }
    }

    /// <summary>
    /// 6 bytes: Id at 0 and Address at 2, with the same packing effect as BOEMMenu.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BParentMenu : BSerializer
    {
        public UInt16 Id;
        public UInt32 Address;

        public override void Write(BinaryWriter binaryWriter)
        {
            WriteUInt16(binaryWriter, Id);
            binaryWriter.Write(Address);
        }

        public override void Read(BinaryReader binaryReader)
        {
            Id = binaryReader.ReadUInt16();
            Address = binaryReader.ReadUInt32();
        }
    }

    /// <summary>
    /// 8 bytes: Id at 0, TagId 2 and MessageAddress 4. The address already falls on a 4-byte
    /// boundary, so Pack = 1 changes nothing in this layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class BMessage : BSerializer
    {
        public UInt16 Id;
        public UInt16 TagId;
        public UInt32 MessageAddress;

        public override void Write(BinaryWriter binaryWriter)
        {
            WriteUInt16(binaryWriter, Id);
            WriteUInt16(binaryWriter, TagId);
            binaryWriter.Write(MessageAddress);
        }

        public override void Read(BinaryReader binaryReader)
        {
            Id = binaryReader.ReadUInt16();
            TagId = binaryReader.ReadUInt16();
            MessageAddress = binaryReader.ReadUInt32();
        }
    }
}
