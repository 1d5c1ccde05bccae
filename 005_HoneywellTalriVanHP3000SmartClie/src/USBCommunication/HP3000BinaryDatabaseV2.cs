/*
 * Serializes the whole configuration database into one binary file of fixed-size records and
 * null-terminated strings, linked to each other by absolute byte offsets. GenerateBinaryDatabase
 * writes a placeholder header and then calls the section writers in a fixed order. Each section
 * writer loads its rows through a service, writes their strings, notes each row's file offset in
 * an Id-keyed dictionary and writes its records, so later sections can store addresses of earlier
 * ones. The running offset _position is advanced by every write and has to match the stream
 * position. At the end the header, now holding counts and first addresses, is rewritten at offset
 * 0, a checksum is written and the first four bytes are set to the file length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// Recreates BinaryDB in c#.
    /// </summary>
    public class HP3000BinaryDatabaseV2
    {

        #region fields

        #region private constants

        #endregion private constants

        #region private fields

        /// <summary>
        /// Byte offset where the next write lands. Every write adds its byte count here, so this
        /// value must equal the writer's stream position or every address stored afterwards drifts.
        /// _UpdateChileMenuOffsets seeks back into earlier records but seeks back to this value
        /// before appending again.
        /// </summary>
        uint _position;
        /// <summary>
        /// Opened with FileMode.Create for each GenerateBinaryDatabase call and closed at the end
        /// of that call.
        /// </summary>
        FileStream _dbFileStream;
        BinaryWriter _binaryWriter;
        /// <summary>
        /// Used by _WriteString only to produce the single terminator byte written for a null or
        /// empty string.
        /// </summary>
        System.Text.ASCIIEncoding _ascii;
        private uint _OEMProductStartingposition = 0;

        #region language

        ILanguageService _languageService;
        List<Language> _languageList;
        /// <summary>
        /// Language records are staged here while their name strings are written, because a record
        /// needs its string's offset. They go out afterwards as one contiguous table.
        /// </summary>
        Dictionary<int, BLanguage> _BLanguageDictionary;
        /// <summary>
        /// Language Id mapped to the offset of its record, filled by _WriteLanguageOffsets just
        /// before each record is written.
        /// </summary>
        Dictionary<int, uint> _LanguageOffsetDictionary;

        #endregion language

        #region group

        IGroupService _groupService;
        List<GroupDetail> _groupList;
        /// <summary>
        /// Group Id mapped to its record offset. OEM product group records copy these offsets into
        /// GroupAddress, so _WriteGroups has to run before the OEM sections.
        /// </summary>
        Dictionary<int, uint> _GroupOffsetDictionary;
        Dictionary<int, BGroup> _BGroupDictionary;



        #endregion group

        #region localization data

        ILocalizationDataService _localizationDataService;
        List<LocalizationData> _localizationDataList;
        Dictionary<int, BLocalizationData> _BLocalizationDataDictionary;
        /// <summary>
        /// Localization row Id mapped to the offset of its three-address record. Type option names,
        /// parameter headings and help, product descriptions, OEM menu names, menu names and help,
        /// and messages all look up this map, so _WriteLocalizationData must precede those
        /// sections.
        /// </summary>
        Dictionary<int, uint> _LocalizationDataOffsetDictionary;

        #endregion localization data

        #region type option

        ITypeOptionService _typeOptionService;
        List<TypeOptionDetail> _typeOptionList;
        Dictionary<int, BTypeOption> _BTypeOptionDictionary;
        /// <summary>
        /// Type option Id mapped to its record offset. The parameter type mapping table is built
        /// entirely from these values.
        /// </summary>
        Dictionary<int, uint> _TypeOptionOffsetDictionary;

        #endregion type option

        #region parameter type

        IParameterTypeService _parameterTypeService;
        List<ParameterType> _parameterTypeList;
        Dictionary<int, BParameterType> _BParameterTypeDictionary;
        /// <summary>
        /// Parameter type Id mapped to its record offset, which becomes each parameter's
        /// TypeAddress.
        /// </summary>
        Dictionary<int, uint> _ParameterTypeOffsetDictionary;

        #endregion parameter type

        #region parameter type type option mapping


        IParameterTypeOptionService _parameterTypeOptionService;
        List<ParameterTypeOptionDetail> _parameterTypeOptionList;
        /// <summary>
        /// Parameter type Id mapped to the start of that type's list of 4-byte type option
        /// addresses. This value becomes the type's FirstOptionAddress.
        /// </summary>
        Dictionary<int, uint> _ParameterTypeTypeOptionMappingOffsetDictionary;

        #endregion parameter type type option mapping

        #region parameter

        IParameterService _parameterService;
        List<ParameterDetail> _parameterList;
        Dictionary<int, BParameter> _BParameterDictionary;
        /// <summary>
        /// Parameter Id mapped to its record offset. The OEM product group parameter records copy
        /// it into ParameterAddress.
        /// </summary>
        Dictionary<int, uint> _ParameterOffsetDictionary;
        #endregion parameter

        #region product

        IProductService _productService;
        List<ProductDetail> _productList;
        Dictionary<int, BProduct> _BProductDictionary;
        /// <summary>
        /// Product Id mapped to its record offset, which becomes ProductAddress in the OEM product
        /// records.
        /// </summary>
        Dictionary<int, uint> _ProductOffsetDictionary;


        #endregion product

        #region oem product group parameter offset
        List<ChildGroupDetail> _childGroupList;
        #endregion oem product group parameter offset

        #region OEM Product

        IOEMProductService _oemProductService;
        List<OEMProductDetail> _oemProductList;
        /// <summary>
        /// OEM product records keyed by OEM product Id. They are built in _WriteOEMProductGroups
        /// and written only later by _WriteOEMProductMapping.
        /// </summary>
        Dictionary<int, BOEMProduct> _BOEMProductDictionary;
        /// <summary>
        /// OEM Id mapped to the start of that OEM's block of OEM product records, which becomes the
        /// OEM's FirstOEMProductAddress.
        /// </summary>
        Dictionary<int, uint> _OEMProductOffsetDictionary;

        #endregion OEM Product

        #region OEM Product Group

        List<OEMProductGroup> _oemProductGroupList;
        List<OEMProductGroupParameterOffset> _oemProductGroupParameterOffsetList;
        /// <summary>
        /// Group records built by _WriteOEMProductGroupParameters with FirstParameterAddress
        /// already set. They are written later, in a different order, by _WriteOEMProductGroups.
        /// </summary>
        List<BOEMProductGroup> _BOEMProductGroupList;
        Dictionary<int, uint> _OEMProductGroupOffsetDictionary;
        #endregion OEM Product Group

        #region OEM

        IOEMService _oemService;
        List<OEMDetail> _oemList;
        Dictionary<int, BOEM> _BOEMDictionary;
        Dictionary<int, uint> _OEMOffsetDictionary;

        #endregion OEM

        #region menu

        IMenuService _menuService;
        List<MenuDetail> _menuList;
        Dictionary<int, BMenu> _BMenuDictionary;
        /// <summary>
        /// Menu Id mapped to its record offset. It is used both to patch each record's child list
        /// address and to fill the child lists themselves.
        /// </summary>
        Dictionary<int, uint> _MenuOffsetDictionary;
        List<OEMMenu> _oemMenuList;
        /// <summary>
        /// Menu Id mapped to the start of its block of OEM-specific name records. The block is
        /// written by _WriteOEMMenus and read by _WriteMenus, which is why OEM menus are written
        /// first.
        /// </summary>
        Dictionary<int, uint> _OEMMenuOffsetDictionary;
        /// <summary>
        /// Menu Id mapped to the number of OEM name records in that menu's block.
        /// </summary>
        Dictionary<int, int> _OEMMenuCounts;
        /// <summary>
        /// Offsets of top-level menus, those with ParentMenuId 0. They are written out as the
        /// parent menu table that closes the menu section.
        /// </summary>
        Dictionary<int, uint> _AllParentMenuOffsetDictionary;
        #endregion menu

        #endregion private fields

        #region public constants

        #endregion public constants

        #region public fields

        #endregion public fields

        #endregion fields

        #region public methods

        /// <summary>
        /// generates a binaryDB file for use in the HP3000 Smart Keys client
        /// </summary>
        /// <param name="fileName">Name of the genertaed file</param>
        public void GenerateBinaryDatabase(string fileName,string version)
        {
            _ascii = new System.Text.ASCIIEncoding();

            // A null file name makes the method return without creating a file or touching any
            // state except _ascii.
            if (null != fileName)
            {

                // FileMode.Create truncates an existing file, so a failure later in the try leaves
                // a partial file behind.
                _dbFileStream = new FileStream(fileName, FileMode.Create);

                try
                {
                    _binaryWriter = new BinaryWriter(_dbFileStream);

                    _position = 0;

                    // The header goes out first as a placeholder of its marshaled size so every
                    // section starts after it. Its counts and first addresses are filled in by the
                    // section writers as they run.
                    _header.Write(_binaryWriter);

                    _position += Convert.ToUInt32(Marshal.SizeOf(_header));



                    // The call order is load-bearing because each writer looks up offsets stored
                    // by earlier ones. Type options need localization offsets, the mapping table
                    // needs type option offsets, parameter types need mapping offsets and
                    // parameters need parameter type offsets.
                    _WriteLanguages();
                    _WriteGroups();
                    _WriteLocalizationData();
                    _WriteTypeOptions();
                    _WriteParameterTypeAndTypeOptionsMapping();
                    _WriteParameterTypes();
                    _WriteParameters();
                    _WriteProducts();

                    // These three share staged state. The first builds the group records and loads
                    // the OEM product list. The second writes the group blocks and builds the OEM
                    // product records. The third writes those records and stores the per-OEM
                    // offsets that _WriteOEMs reads.
                    _WriteOEMProductGroupParameters();
                    _WriteOEMProductGroups();
                    _WriteOEMProductMapping();

                    _WriteOEMs();

                    // OEM menus come before menus because _WriteMenus reads the OEM name counts
                    // and block offsets produced here.
                    _WriteOEMMenus();
                    _WriteMenus();

                    // Messages depend only on localization offsets, so their position in the
                    // sequence only decides where their table sits in the file.
                    _WriteMessages();



                    // Convert.ToUInt16 throws on a non-numeric or out-of-range version, and null gives
                    // 0. A throw here leaves the file unfinished.
                    _header.DBVersionNumber = Convert.ToUInt16(version);

                    _header.Write(_binaryWriter);


                    // Seeking to 0 and writing again replaces the placeholder at the start with
                    // the header whose counts and addresses are now filled in.
                    _binaryWriter.Seek(0, SeekOrigin.Begin);

                    _header.Write(_binaryWriter);

                    // Checksum.GetChecksum reads from the same stream as the writer, so this write
                    // lands at whatever stream position that call leaves.
                    _binaryWriter.Write(Checksum.GetChecksum(_binaryWriter.BaseStream));


                    _binaryWriter.Seek(0, SeekOrigin.Begin);
                    // Overwrites the first four bytes of the file with the total stream length,
                    // checksum included. For a 5000-byte file these bytes read 5000 as a uint.
                    _binaryWriter.Write(Convert.ToUInt32(_binaryWriter.BaseStream.Length));


                    // Closing the BinaryWriter also closes the FileStream underneath it. The
                    // finally block still closes the file when a section writer throws part way
                    // through.
                    _binaryWriter.Close();
                }
                finally
                {
                    _dbFileStream.Close();
                }


            }

        }

        /// <summary>
        /// Writes one BMessage record per message in service order. Each record points at its
        /// text's localization record rather than at a string of its own. The header receives the
        /// message count and the address of the first record.
        /// </summary>
        private void _WriteMessages()
        {
            IMessageService messageService = new MessageService();

            List<MessageDetail> allMessages = messageService.GetAllMessages();

            // Convert.ToUInt16 throws OverflowException above 65535, so this count caps the table
            // size. The same holds for every count stored in the header.
            _header.MessageCount = Convert.ToUInt16(allMessages.Count);

            _header.FirstMessageAddress = _position;

            for (int i = 0; i < _header.MessageCount; i++)
            {

                BMessage bMessage = new BMessage();
                bMessage.Id = Convert.ToUInt16(allMessages[i].Id);
                bMessage.TagId = Convert.ToUInt16(allMessages[i].TagId);

                // A message whose LocalizationDataId has no localization row throws
                // KeyNotFoundException and stops the file.
                bMessage.MessageAddress = _LocalizationDataOffsetDictionary[allMessages[i].LocalizationDataId];

                bMessage.Write(_binaryWriter);

                _position += _GetSize(bMessage);

            }
        }



        private ushort _GetChecksum()
        {
            _binaryWriter.Seek(0, SeekOrigin.Begin);

            ushort checksum = 0;

            int i = 0;

            int j = (int)_binaryWriter.BaseStream.Length;

            while (i < j)
            {
                ushort tempChecksum = Convert.ToUInt16(_binaryWriter.BaseStream.ReadByte());

                //Handel roll over
                if (checksum + tempChecksum > UInt16.MaxValue)
                {
                    //Rule 1
                    checksum = (ushort)((checksum << 1) + tempChecksum);
                }
                else
                {
                    checksum = (ushort)(checksum + tempChecksum);
                }


                i++;
            }

            //ones complement the result
            checksum = (ushort)~checksum;

            //twos complement the result

            return (ushort) (checksum + 1);

        }

        #endregion public methods

        #region private methods

        #region header
        /// <summary>
        /// Filled in field by field as the sections run and written three times by
        /// GenerateBinaryDatabase.
        /// </summary>
        BHeader _header = new BHeader();

        #endregion header

        ushort _parentMenuCount = 0;

        public HP3000BinaryDatabaseV2()
        {
        }

        #region Languages

        /// <summary>
        /// Writes the Languages and Stores the offset for each Language
        /// </summary>
        private void _WriteLanguages()
        {
            _languageService = new LanguageService();

            _languageList = _languageService.GetAllLanguages();

            _BLanguageDictionary = new Dictionary<int, BLanguage>();

            // Writes each non-empty name before its record exists, so NameAddress can capture the
            // string's offset. Languages with an empty name get no staged record.
            for (int i = _languageList.Count, j = 0; j < i; j++)
            {
                if (!string.IsNullOrEmpty(_languageList[j].Name))
                {
                    BLanguage bLang = new BLanguage();
                    // set the address of the Name
                    bLang.NameAddress = _position;
                    _WriteString(_languageList[j].Name);

                    _BLanguageDictionary.Add(_languageList[j].Id, bLang);
                }
            }

            // The records are written only after all names, so they sit in one contiguous table
            // after the strings.
            _WriteLanguageOffsets();
        }

        private void _WriteLanguageOffsets()
        {
            _LanguageOffsetDictionary = new Dictionary<int, uint>();

            int _count = _languageList.Count;

            _header.LanguageCount = Convert.ToUInt16(_count);

            // Language records are fixed-size, so the first address plus the count lets a reader
            // step through the table by record size.
            _header.FirstLanguageAddress = _position;

            for (int i = 0; i < _count; i++)
            {
                // The offset is stored before Write so it marks the start of the record, not its
                // end.
                _LanguageOffsetDictionary.Add(_languageList[i].Id, _position);

                _BLanguageDictionary[_languageList[i].Id].Write(_binaryWriter);

                _position += _GetSize(_BLanguageDictionary[_languageList[i].Id]);
            }
        }
        #endregion Languages

        #region Groups
        /// <summary>
        /// Writes the Groups and Stores the offset for each Group
        /// </summary>
        private void _WriteGroups()
        {
            _groupService = new GroupService();

            _groupList = _groupService.GetAllGroups();

            _BGroupDictionary = new Dictionary<int, BGroup>();

            for (int i = _groupList.Count, j = 0; j < i; j++)
            {
                if (!string.IsNullOrEmpty(_groupList[j].Name))
                {
                    BGroup bGroup = new BGroup();
                    // Two strings are written per group, the name first and then the header. For
                    // example, the name "Main" at offset P takes five bytes with its terminator,
                    // so HeaderAddress becomes P+5.
                    bGroup.NameAddress = _position;
                    _WriteString(_groupList[j].Name);
                    bGroup.Id = Convert.ToUInt16(_groupList[j].Id);
                    // A null IsAsset becomes 0 through _GetByte. A true value becomes 1.
                    bGroup.IsAsset = _GetByte(_groupList[j].IsAsset);
                    bGroup.GroupTypeId = Convert.ToUInt16(_groupList[j].GroupTypeId);
                    bGroup.HP2000GroupId = Convert.ToUInt16(_groupList[j].HP2000GroupId);
                    bGroup.HeaderAddress = _position;
                    _WriteString(_groupList[j].Header);


                    _BGroupDictionary.Add(_groupList[j].Id, bGroup);
                }
            }

            _WriteGroupOffset();
        }

        private void _WriteGroupOffset()
        {
            _GroupOffsetDictionary = new Dictionary<int, uint>();

            int _count = _groupList.Count;

            _header.GroupCount = Convert.ToUInt16(_count);

            // Group records follow all group strings contiguously, and the header points at the
            // first one.
            _header.FirstGroupAddress = _position;

            for (int i = 0; i < _count; i++)
            {
                _GroupOffsetDictionary.Add(_groupList[i].Id, _position);

                _BGroupDictionary[_groupList[i].Id].Write(_binaryWriter);

                _position += _GetSize(_BGroupDictionary[_groupList[i].Id]);
            }
        }
        #endregion Groups

        #region Localization Data
        /// <summary>
        /// Writes the Localization Data that is stored in the database and stores the offsets for each localization data
        /// </summary>
        private void _WriteLocalizationData()
        {
            _localizationDataService = new LocalizationDataService();

            _localizationDataList = _localizationDataService.GetAllLocalizationData();

            _BLocalizationDataDictionary = new Dictionary<int, BLocalizationData>();

            // Every localization row writes three strings back to back: English, German, then
            // Dutch. For example, "On" at P takes three bytes, "Ein" then starts at P+3 and "Aan"
            // at P+7. A null or empty text still takes one terminator byte.
            for (int i = _localizationDataList.Count, j = 0; j < i; j++)
            {
                BLocalizationData bLocalizationData = new BLocalizationData();
                bLocalizationData.EnglishDataAddress = _position;
                _WriteString(_localizationDataList[j].English);
                bLocalizationData.GermanDataAddress = _position;
                _WriteString(_localizationDataList[j].German);
                bLocalizationData.DutchDataAddress = _position;
                _WriteString(_localizationDataList[j].Dutch);


                _BLocalizationDataDictionary.Add(_localizationDataList[j].Id, bLocalizationData);
            }
            _WriteLocalizationDataOffsets();
        }

        private void _WriteLocalizationDataOffsets()
        {
            _LocalizationDataOffsetDictionary = new Dictionary<int, uint>();

            for (int i = _localizationDataList.Count, j = 0; j < i; j++)
            {
                // Unlike the other tables, the localization records get no header count or first
                // address. They are reached only through the offsets other records store.
                _LocalizationDataOffsetDictionary.Add(_localizationDataList[j].Id, _position);

                _BLocalizationDataDictionary[_localizationDataList[j].Id].Write(_binaryWriter);

                // This is the same marshaled size that _GetSize returns, added once per record.
                _position += Convert.ToUInt32(Marshal.SizeOf(_BLocalizationDataDictionary[_localizationDataList[j].Id]));
            }
        }
        #endregion Localization Data

        #region Type Option

        /// <summary>
        /// Writes the Type Options that is stored in the database and stores the offsets for each Type Option
        /// </summary>
        private void _WriteTypeOptions()
        {
            //Create offset table
            _TypeOptionOffsetDictionary = new Dictionary<int, uint>();

            _typeOptionService = new TypeOptionService();

            _typeOptionList = _typeOptionService.GetAllTypeOptions();

            int _count = _typeOptionList.Count;

            int _dataA = 0;
            int _dataB = 0;

            for (int i = 0; i < _count; i++)
            {
                BTypeOption bTypeOption = new BTypeOption();

                // An option whose Data has no '|' gets DataA and DataB 0, not the previous
                // option's values.
                _dataA = 0;
                _dataB = 0;

                // Each type option's name is a localization row, so a NameLocalizationDataId
                // missing from the localization map throws KeyNotFoundException.
                bTypeOption.NameAddress = _LocalizationDataOffsetDictionary[_typeOptionList[i].NameLocalizationDataId];
                bTypeOption.Value = Convert.ToUInt16(_typeOptionList[i].OptionValue);

                // Data like "5|10" gives DataA 5 and DataB 10. A non-numeric piece such as "x|10"
                // leaves DataA at 0 because TryParse sets its output to 0 on failure. A string
                // with no '|' leaves both values at 0.
                if (_typeOptionList[i].Data != null && _typeOptionList[i].Data.IndexOf("|") > -1)
                {
                    string[] _dataSplit = _typeOptionList[i].Data.Split(new char[] { '|' });

                    Int32.TryParse(_dataSplit[0], out _dataA);
                    // Data like "7|" splits into two pieces, so DataB parses the empty string and
                    // stays 0.
                    Int32.TryParse(_dataSplit[1], out _dataB);
                }

                // Negative or over-65535 parsed values make Convert.ToUInt16 throw
                // OverflowException.
                bTypeOption.DataA = Convert.ToUInt16(_dataA);
                bTypeOption.DataB = Convert.ToUInt16(_dataB);

                bTypeOption.Id = Convert.ToUInt16(_typeOptionList[i].Id);

                // The offset is stored before the write, so it is the record's start address,
                // later used by the mapping table.
                _TypeOptionOffsetDictionary.Add(_typeOptionList[i].Id, _position);

                bTypeOption.Write(_binaryWriter);

                _position += _GetSize(bTypeOption);
            }

        }
        #endregion Type Option

        #region Parameter Type To Type Option Mapping

        private void _WriteParameterTypeAndTypeOptionsMapping()
        {
            _parameterTypeService = new ParameterTypeService();

            _parameterTypeList = _parameterTypeService.GetAllParameterTypes();

            _parameterTypeOptionService = new ParameterTypeOptionService();

            _parameterTypeOptionList = _parameterTypeOptionService.GetAllParameterTypeOptions();

            _ParameterTypeTypeOptionMappingOffsetDictionary = new Dictionary<int, uint>();

            int _count = _parameterTypeList.Count;

            for (int i = 0; i < _parameterTypeList.Count; i++)
            {
                // The offset is stored even for a parameter type with no options, so that type's
                // address equals wherever the next type's list begins.
                _ParameterTypeTypeOptionMappingOffsetDictionary.Add(_parameterTypeList[i].Id, _position);

                int typeId = _parameterTypeList[i].Id;

                // The option order here has to match the ordering in GetDefaultValueIndex, because
                // a parameter's default is stored as a position in this list.
                List<ParameterTypeOptionDetail> _typeOptions = _parameterTypeOptionList.Where(pto => pto.ParameterTypeId == typeId).OrderBy(pto => pto.OptionOrder).ToList<ParameterTypeOptionDetail>();

                int _optionCount = _typeOptions.Count;

                for (int j = 0; j < _optionCount; j++)
                {
                    // Each entry is the 4-byte uint offset of a type option record. For a type
                    // with three options starting at P, the list occupies P to P+11 and the next
                    // type starts at P+12.
                    _binaryWriter.Write(_TypeOptionOffsetDictionary[_typeOptions[j].TypeOptionId]);

                    _position += 4;
                }
            }
        }

        #endregion Parameter Type To Type Option Mapping

        #region Parameter Type
        /// <summary>
        /// Writes the Parameter Types that is stored in the database and stores the offsets for each Parameter Type
        /// </summary>
        private void _WriteParameterTypes()
        {
            _BParameterTypeDictionary = new Dictionary<int, BParameterType>();

            int _count = _parameterTypeList.Count;

            for (int i = 0; i < _count; i++)
            {
                BParameterType bParameterType = new BParameterType();

                // The name string is written first, so its offset is the current position.
                bParameterType.NameAddress = _position;

                _WriteString(_parameterTypeList[i].Name);

                // Points the type at its run of option addresses, which
                // _WriteParameterTypeAndTypeOptionsMapping already wrote.
                bParameterType.FirstOptionAddress = _ParameterTypeTypeOptionMappingOffsetDictionary[_parameterTypeList[i].Id];

                int _typeId = _parameterTypeList[i].Id;

                // Uses the same ParameterTypeId filter as the mapping table, without ordering. The
                // count therefore equals the number of 4-byte entries in the type's list.
                int _optionCount = _parameterTypeOptionList.Where(pto => pto.ParameterTypeId == _typeId).Count<ParameterTypeOptionDetail>();

                bParameterType.Id = Convert.ToUInt16(_parameterTypeList[i].Id);

                bParameterType.OptionCount = Convert.ToUInt16(_optionCount);

                _BParameterTypeDictionary.Add(_parameterTypeList[i].Id, bParameterType);
            }

            _WriteParameterTypeOffsets();
        }

        private void _WriteParameterTypeOffsets()
        {
            _ParameterTypeOffsetDictionary = new Dictionary<int, uint>();

            int _count = _parameterTypeList.Count;

            for (int i = 0; i < _count; i++)
            {
                _BParameterTypeDictionary[_parameterTypeList[i].Id].Write(_binaryWriter);

                // Written after the Write call but before _position moves, so it still marks the
                // record start.
                _ParameterTypeOffsetDictionary.Add(_parameterTypeList[i].Id, _position);

                _position += _GetSize(_BParameterTypeDictionary[_parameterTypeList[i].Id]);
            }
        }
        #endregion Parameter Type

        #region Parameters
        /// <summary>
        /// Writes the Parameters that is stored in the database and stores the offsets for each Parameter
        /// </summary>
        private void _WriteParameters()
        {
            _parameterService = new ParameterService();

            _parameterList = _parameterService.GetAllParameters();

            _BParameterDictionary = new Dictionary<int, BParameter>();

            for (int i = _parameterList.Count, j = 0; j < i; j++)
            {
                BParameter bParameter = new BParameter();
                bParameter.NameAddress = _position;

                // A name containing '|' writes only the text after the first '|'. For example,
                // "Code|Display" writes "Display" and "A|B|C" writes "B". The full name is written
                // when there is no '|'.
                if (_parameterList[j].Name.IndexOf("|") > -1)
                {
                    string[] val = _parameterList[j].Name.Split('|');

                    if (val.Length > 1)
                        _WriteString(val[1]);
                    else
                        _WriteString(val[0]);
                }
                else
                    _WriteString(_parameterList[j].Name);

                // A null heading, help or type Id leaves that address field at its default value,
                // with no lookup made.
                if (_parameterList[j].HeadingLocalizationDataId.HasValue)
                {
                    bParameter.HeadingAddress = _LocalizationDataOffsetDictionary[_parameterList[j].HeadingLocalizationDataId.Value];
                }
                if (_parameterList[j].HelpTextLocalizationDataId.HasValue)
                {
                    bParameter.HelpAddress = _LocalizationDataOffsetDictionary[_parameterList[j].HelpTextLocalizationDataId.Value];
                }
                if (_parameterList[j].ParameterTypeId.HasValue)
                {
                    bParameter.TypeAddress = _ParameterTypeOffsetDictionary[_parameterList[j].ParameterTypeId.Value];
                }

                // Convert.ToUInt16 throws OverflowException for Ids outside 0 to 65535. The same
                // applies to every Id narrowed below.
                bParameter.Id = Convert.ToUInt16(_parameterList[j].Id);

                _BParameterDictionary.Add(_parameterList[j].Id, bParameter);
            }


            _WriteParameterOffsets();
        }

        private void _WriteParameterOffsets()
        {
            
            int _count = _parameterList.Count;

            // Parameter records form one contiguous table after all parameter names, and the
            // header points at the first record.
            _header.FirstParamAddress = _position;

            _header.ParameterCount = Convert.ToUInt16(_count);

            _ParameterOffsetDictionary = new Dictionary<int, uint>();

            for (int i = 0; i < _count; i++)
            {
                _ParameterOffsetDictionary.Add(_parameterList[i].Id, _position);

                _BParameterDictionary[_parameterList[i].Id].Write(_binaryWriter);

                _position += _GetSize(_BParameterDictionary[_parameterList[i].Id]);
            }
        }
        #endregion Parameters

        #region Products
        /// <summary>
        /// Writes the Products that is stored in the database and stores the offsets for each Product
        /// </summary>
        private void _WriteProducts()
        {

            _productService = new ProductService();
            _productList = _productService.GetAllProducts();

            //Write Products
            _BProductDictionary = new Dictionary<int, BProduct>();

            for (int i = _productList.Count, j = 0; j < i; j++)
            {
                BProduct bProduct = new BProduct();
                bProduct.NameAddress = _position;
                _WriteString(_productList[j].Name);

                // A product with no description Id keeps the default DescriptionAddress, and one
                // with no category Id keeps the default CategoryId.
                if (_productList[j].ProductDescriptionLanguageDataId.HasValue)
                {
                    bProduct.DescriptionAddress = _LocalizationDataOffsetDictionary[_productList[j].ProductDescriptionLanguageDataId.Value];
                }

                if (_productList[j].ProductCategoryId.HasValue)
                {
                    bProduct.CategoryId = Convert.ToUInt16(_productList[j].ProductCategoryId.Value);
                }

                bProduct.AllowLogging = Convert.ToByte(_productList[j].AllowLogging);
                bProduct.TraceMask = Convert.ToByte(_productList[j].TraceMask);
                // Packs two values into one byte, with the analog flag in bit 4 and BayTypeId in
                // the low bits. An analog product in bay 3 gives 0x13 (19). Results above 255 make
                // Convert.ToByte throw.
                bProduct.SKUDetail = Convert.ToByte((Convert.ToByte(_productList[j].IsAnalog) << 4) | Convert.ToByte(_productList[j].BayTypeId));
                bProduct.Id = Convert.ToUInt16(_productList[j].Id);
                bProduct.ByteCount = Convert.ToUInt16(_productList[j].NoOfBytes);
                // A null ProdId becomes 0. Values above 255 throw OverflowException.
                bProduct.ProductId = _GetByte(_productList[j].ProdId);

                // Frills is a numeric string. "12" becomes 12, a non-numeric string throws
                // FormatException and an empty one keeps the default.
                if (!string.IsNullOrEmpty(_productList[j].Frills))
                {
                    bProduct.Frills = _GetByte(Convert.ToUInt16(_productList[j].Frills));
                }

                _BProductDictionary.Add(_productList[j].Id, bProduct);
            }

            _WriteProductOffsets();
        }

        private void _WriteProductOffsets()
        {
            _ProductOffsetDictionary = new Dictionary<int, uint>();

            int _count = _productList.Count;

            _header.ProductCount = Convert.ToUInt16(_count);

            // Product records follow all product names contiguously, and their offsets feed
            // ProductAddress in the OEM product records.
            _header.FirstProductAddress = _position;

            for (int i = 0; i < _count; i++)
            {
                _ProductOffsetDictionary.Add(_productList[i].Id, _position);

                _BProductDictionary[_productList[i].Id].Write(_binaryWriter);

                _position += _GetSize(_BProductDictionary[_productList[i].Id]);

            }
        }
        #endregion Products

        #region OEM Product Group Parametrs


        /// <summary>
        /// For every OEM product, walks its groups and writes each group's top-level parameter
        /// records as one contiguous run. It stages one group record per group, pointing at that
        /// run, in _BOEMProductGroupList. The group records themselves are written afterwards by
        /// _WriteOEMProductGroups.
        /// </summary>
        private void _WriteOEMProductGroupParameters()
        {
            _BOEMProductGroupList = new List<BOEMProductGroup>();

            _oemProductService = new OEMProductService();
            _oemService = new OEMService();

            _oemList = _oemService.GetAllOEMs();

            _oemProductGroupList = _oemService.GetAllOEMProductGroups();


            _oemProductGroupParameterOffsetList = _oemService.GetAllOEMProductGroupParameterOffsets();

            _oemProductList = _oemProductService.GetAllOEMProduct();

            // _groupService is created in _WriteGroups, so this method has to run after it.
            _childGroupList = _groupService.GetAllChildGroups();

            for (int i = _oemList.Count, j = 0; j < i; j++)
            {
                int oemId = _oemList[j].Id;

                List<OEMProductDetail> oemProducts = _oemProductList.Where(opm => (opm.OEMId == oemId)).ToList<OEMProductDetail>();

                for (int x = oemProducts.Count, y = 0; y < x; y++)
                {

                    int productId = oemProducts[y].ProductId.Value;

                    List<OEMProductGroup> oemProductGroups = _oemProductGroupList.Where(opg => ((opg.OEMId == oemId) && (opg.ProductId == productId))).ToList<OEMProductGroup>();

                    int _oemProductGroupCount = oemProductGroups.Count;

                    BOEMProduct bOEMProduct = new BOEMProduct();

                    if (oemProducts[y].ProductId.HasValue)
                    {
                        bOEMProduct.ProductAddress = _ProductOffsetDictionary[productId];

                    }

                    bOEMProduct.OEMProductNameAddress = _position;
                    _WriteString(oemProducts[y].AliasName);

                    bOEMProduct.OEMProductGroupAddress = _position;
                    bOEMProduct.OEMProductGroupCount = Convert.ToUInt16(_oemProductGroupCount);

                    bOEMProduct.OEMId = Convert.ToUInt16(oemId);
                    bOEMProduct.ProductId = Convert.ToUInt16(oemProducts[y].ProductId.Value);
                    bOEMProduct.OEMId = Convert.ToUInt16(oemProducts[y].Id);

                    for (int k = 0; k < _oemProductGroupCount; k++)
                    {
                        int oemProductGroupId = oemProductGroups[k].GroupId;

                        BOEMProductGroup bOEMProductGroup = new BOEMProductGroup();

                        bOEMProductGroup.GroupId = Convert.ToUInt16(oemProductGroups[k].GroupId);
                        bOEMProductGroup.OEMId = Convert.ToUInt16(oemProductGroups[k].OEMId);
                        bOEMProductGroup.ProductId = Convert.ToUInt16(oemProductGroups[k].ProductId);
                        bOEMProductGroup.Id = Convert.ToUInt16(oemProductGroups[k].Id);

                        // The group must already have a record offset from _WriteGroups, otherwise
                        // KeyNotFoundException is thrown.
                        bOEMProductGroup.GroupAddress = _GroupOffsetDictionary[oemProductGroups[k].GroupId];

                        // Only parameters attached directly to the group are selected,
                        // ParentGroupId 0, for this OEM and product, ordered by ParameterOrder.
                        // That order becomes the order of the run in the file.
                        List<OEMProductGroupParameterOffset> _oemProductGroupParameters = _oemProductGroupParameterOffsetList.Where(opgpo => (opgpo.OEMId == oemId) && (opgpo.ProductId == productId) && (opgpo.ParentGroupId == 0) && (opgpo.GroupId == oemProductGroups[k].GroupId)).OrderBy(opgpo => opgpo.ParameterOrder).ToList<OEMProductGroupParameterOffset>();


                        int _parameterCount = _oemProductGroupParameters.Count;

                        // The run starts at the current position, so the count plus the fixed
                        // record size locate every parameter in it.
                        bOEMProductGroup.FirstParameterAddress = _position;
                        bOEMProductGroup.ParameterCount = Convert.ToUInt16(_parameterCount);

                        for (int l = 0; l < _parameterCount; l++)
                        {
                            BOEMProductGroupParameter oemProductGroupParameter = new BOEMProductGroupParameter();

                            oemProductGroupParameter.GroupId = Convert.ToUInt16(oemProductGroupId);

                            oemProductGroupParameter.ParameterId = Convert.ToUInt16(_oemProductGroupParameters[l].ParameterId);
                            // Each parameter must already have a record from _WriteParameters.
                            oemProductGroupParameter.ParameterAddress = _ParameterOffsetDictionary[_oemProductGroupParameters[l].ParameterId];
                            oemProductGroupParameter.Offset_A = Convert.ToUInt16(_oemProductGroupParameters[l].Offset_A);
                            oemProductGroupParameter.Offset_B = Convert.ToUInt16(_oemProductGroupParameters[l].Offset_B);
                            oemProductGroupParameter.Mask_A = Convert.ToUInt16(_oemProductGroupParameters[l].Mask_A);
                            oemProductGroupParameter.Mask_B = Convert.ToUInt16(_oemProductGroupParameters[l].Mask_B);
                            oemProductGroupParameter.MemoryBank = Convert.ToUInt16(_oemProductGroupParameters[l].MemoryBank);
                            oemProductGroupParameter.AccessibilityLevel = Convert.ToByte(_oemProductGroupParameters[l].AccessibilityLevelId);

                            // Stores the default as a 1-based position in the parameter type's
                            // option list. With options ordered [7, 9, 4], default 9 gives index 1
                            // and stores 2. An absent default gives -1+1 = 0, which is replaced by
                            // 1, the first option.
                            int val = GetDefaultValueIndex(oemProductGroupParameter.ParameterId, _oemProductGroupParameters[l].DefaultValueId) + 1;
                            oemProductGroupParameter.DefaultValueIndex = Convert.ToUInt16(val > 0   ? val : 1);

                            if (_oemProductGroupParameters[l].IsAsset == true)
                            {
                                if (_oemProductGroupParameters[l].IsShared == true)

                                    oemProductGroupParameter.AssetType = Convert.ToByte(2);//Shared
                                else
                                    oemProductGroupParameter.AssetType = Convert.ToByte(1); //Unique
                            }
                            else
                                oemProductGroupParameter.AssetType = Convert.ToByte(0);//Can be Unique or Shared
                            // A null Length is stored as 0.
                            oemProductGroupParameter.Length = Convert.ToUInt16(_oemProductGroupParameters[l].Length == null ? 0 : _oemProductGroupParameters[l].Length);

                            oemProductGroupParameter.Write(_binaryWriter);

                            _position += _GetSize(oemProductGroupParameter);
                        }

                        // Staged for _WriteOEMProductGroups, which finds it again by OEM, product
                        // and group Id.
                        _BOEMProductGroupList.Add(bOEMProductGroup);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the 0-based position of defaultValueId among the type option Ids of the
        /// parameter's type, ordered by OptionOrder, or -1 if it is absent. This is the same
        /// ordering as the mapping table. An unknown parameter Id falls back to type Id 0.
        /// </summary>
        private int GetDefaultValueIndex(int parameterId, int defaultValueId)
        {
            ParameterDetail parameter = _parameterList.Where(pram => pram.Id == parameterId).FirstOrDefault();

            int parameterTypeId = 0;

            if (parameter != null)
                parameterTypeId = parameter.ParameterTypeId.Value;

            List<ParameterTypeOptionDetail> parameterTypeOptions = _parameterTypeOptionList.Where(pto => pto.ParameterTypeId == parameterTypeId).OrderBy(pto => pto.OptionOrder).ToList<ParameterTypeOptionDetail>();

            // FindIndex returns the first match, so a type option that appears twice for one type
            // resolves to its earlier position.
            int index = parameterTypeOptions.FindIndex(delegate(ParameterTypeOptionDetail detail)
            {
                return detail.TypeOptionId == defaultValueId;
            });



            return index;
        }

        private uint writeChildGroups(int oemId,int productId,int oemProductGroupId)
        {
            List<BOEMProductGroup> _bOEMProductGroupList = new List<BOEMProductGroup>();
            List<OEMProductGroup> oemProductGroups = _groupService.GetAllOEMProductChildGroups(oemProductGroupId);
            int _oemProductGroupCount = oemProductGroups.Count;


            for (int k = 0; k < _oemProductGroupCount; k++)
            {

                BOEMProductGroup bOEMProductGroup = new BOEMProductGroup();

                bOEMProductGroup.GroupId = Convert.ToUInt16(oemProductGroups[k].GroupId);
                bOEMProductGroup.OEMId = Convert.ToUInt16(oemProductGroups[k].OEMId);
                bOEMProductGroup.ProductId = Convert.ToUInt16(oemProductGroups[k].ProductId);
                bOEMProductGroup.Id = Convert.ToUInt16(oemProductGroups[k].Id);

                bOEMProductGroup.GroupAddress = _GroupOffsetDictionary[oemProductGroups[k].GroupId];

                List<OEMProductGroupParameterOffset> childGroupParameters = _oemProductGroupParameterOffsetList.Where(opgpo => (opgpo.OEMId == oemId) && (opgpo.ProductId == productId) && (opgpo.ParentGroupId == oemProductGroupId) && (opgpo.GroupId == oemProductGroups[k].GroupId)).ToList<OEMProductGroupParameterOffset>();


                int childGroupParameterCount = childGroupParameters.Count;

                bOEMProductGroup.FirstParameterAddress = _position;
                bOEMProductGroup.ParameterCount = Convert.ToUInt16(childGroupParameterCount);

                for (int l = 0; l < childGroupParameterCount; l++)
                {
                    BOEMProductGroupParameter oemProductGroupParameter = new BOEMProductGroupParameter();

                    oemProductGroupParameter.GroupId = Convert.ToUInt16(oemProductGroups[k].GroupId);

                    oemProductGroupParameter.ParameterId = Convert.ToUInt16(childGroupParameters[l].ParameterId);
                    oemProductGroupParameter.ParameterAddress = _ParameterOffsetDictionary[childGroupParameters[l].ParameterId];
                    oemProductGroupParameter.Offset_A = Convert.ToUInt16(childGroupParameters[l].Offset_A);
                    oemProductGroupParameter.Offset_B = Convert.ToUInt16(childGroupParameters[l].Offset_B);
                    oemProductGroupParameter.Mask_A = Convert.ToUInt16(childGroupParameters[l].Mask_A);
                    oemProductGroupParameter.Mask_B = Convert.ToUInt16(childGroupParameters[l].Mask_B);
                    oemProductGroupParameter.MemoryBank = Convert.ToUInt16(childGroupParameters[l].MemoryBank);
                    oemProductGroupParameter.AccessibilityLevel = Convert.ToByte(childGroupParameters[l].AccessibilityLevelId);

                    int val = GetDefaultValueIndex(oemProductGroupParameter.ParameterId, childGroupParameters[l].DefaultValueId) + 1;
                    oemProductGroupParameter.DefaultValueIndex = Convert.ToUInt16(val > 0 ? val : 1);
                                        
                    oemProductGroupParameter.Length = 0;

                    oemProductGroupParameter.Write(_binaryWriter);

                    _position += _GetSize(oemProductGroupParameter);
                }
                _bOEMProductGroupList.Add(bOEMProductGroup);

            }


            uint oemProductGroupOffset = (uint)_position;
            for (int k = 0; k < _oemProductGroupCount; k++)
            {
                _bOEMProductGroupList[k].Write(_binaryWriter);
                _position += _GetSize(_bOEMProductGroupList[k]);
            }
            return oemProductGroupOffset ;


        }

        #endregion OEM Product Group Parametrs

        #region OEM Product Group

        /// <summary>
        /// For each OEM product, writes its alias name and then the block of its staged group
        /// records ordered by Order. It builds the OEM product record pointing at both and keeps
        /// that record in _BOEMProductDictionary without writing it. It relies on _oemProductList
        /// and _BOEMProductGroupList from _WriteOEMProductGroupParameters.
        /// </summary>
        private void _WriteOEMProductGroups()
        {
            _oemService = new OEMService();

            _oemList = _oemService.GetAllOEMs();

            _oemProductGroupList = _oemService.GetAllOEMProductGroups();




            _BOEMProductDictionary = new Dictionary<int, BOEMProduct>();
            _OEMProductGroupOffsetDictionary = new Dictionary<int, uint>();

            for (int i = _oemList.Count, j = 0; j < i; j++)
            {
                int oemId = _oemList[j].Id;
                List<OEMProductDetail> oemProducts = null;

                oemProducts = _oemProductList.Where(opm => ((opm.OEMId == oemId))).ToList<OEMProductDetail>();


                for (int x = oemProducts.Count, y = 0; y < x; y++)
                {
                    int productId = oemProducts[y].ProductId.Value;

                    // The group block order follows Order here, while the parameter runs were
                    // written in service order. Only the group records are reordered, and each one
                    // still points at its own run.
                    List<OEMProductGroup> oemProductGroups = _oemProductGroupList.Where(opg => ((opg.OEMId == oemId) && (opg.ProductId == productId))).OrderBy(opg => opg.Order).ToList<OEMProductGroup>();
                    int _oemProductGroupCount = oemProductGroups.Count;

                    BOEMProduct bOEMProduct = new BOEMProduct();
                    if (oemProducts[y].ProductId.HasValue)
                    {
                        bOEMProduct.ProductAddress = _ProductOffsetDictionary[productId];
                    }
                    bOEMProduct.OEMProductNameAddress = _position;
                    _WriteString(oemProducts[y].AliasName);
                    // The group block starts immediately after the alias string, so its address is
                    // the current position.
                    bOEMProduct.OEMProductGroupAddress = _position;
                    bOEMProduct.OEMProductGroupCount = Convert.ToUInt16(_oemProductGroupCount);

                    bOEMProduct.OEMId = Convert.ToUInt16(oemId);
                    bOEMProduct.ProductId = Convert.ToUInt16(oemProducts[y].ProductId.Value);
                    bOEMProduct.ProdId = Convert.ToByte(oemProducts[y].ProdId);
                    // Convert.ToByte throws for values above 255.
                    bOEMProduct.Frills = Convert.ToByte(oemProducts[y].Frills);
                    
                    bOEMProduct.Id = Convert.ToUInt16(oemProducts[y].Id);

                    #region BOEMProductGroup


                    for (int k = 0; k < _oemProductGroupCount; k++)
                    {
                        // Picks the staged record for this OEM, product and group. Duplicates
                        // resolve to the first one, and a group with no staged record yields null,
                        // which makes the Write below throw.
                        BOEMProductGroup _BOEMProductGroupTemp = _BOEMProductGroupList.Where(bopg => (bopg.ProductId == productId) && (bopg.OEMId == oemId) && (bopg.GroupId == oemProductGroups[k].GroupId)).FirstOrDefault();


                        _BOEMProductGroupTemp.Write(_binaryWriter);
                        _position += _GetSize(_BOEMProductGroupTemp);
                    }
                    #endregion BOEMProductGroup
                    // Keyed by OEM product Id, so a repeated Id throws ArgumentException from Add.
                    _BOEMProductDictionary.Add(oemProducts[y].Id, bOEMProduct);
                }



            }
        }

        #endregion OEM Product Group

        #region OEM Product
        /// <summary>
        /// Writes the OEM product records as one block per OEM, sorted by alias name, and stores
        /// each block's start under the OEM Id. It reloads the OEM and OEM product lists that
        /// _WriteOEMs then uses.
        /// </summary>
        private void _WriteOEMProductMapping()
        {
            _oemService = new OEMService();
            _oemList = _oemService.GetAllOEMs();
            _oemProductService = new OEMProductService();
            _oemProductList = _oemProductService.GetAllOEMProduct();
            int _oemCount = _oemList.Count;
            _header.OEMCount = Convert.ToUInt16(_oemCount);
            //Write OEMProducts
            _OEMProductOffsetDictionary = new Dictionary<int, uint>();
            _OEMProductStartingposition = _position;
            for (int i = 0; i < _oemCount; i++)
            {
                // Stored before the products are written. An OEM with no products therefore gets
                // the same address as the next block.
                _OEMProductOffsetDictionary.Add(_oemList[i].Id, _position);

                int oemId = _oemList[i].Id;
                List<OEMProductDetail> oemProducts = null;

                        // OEM Id 17 lists the products of OEMs 1 and 8, merged and sorted by alias
                        // name, instead of products assigned to itself. _WriteOEMs applies the
                        // same rule, so its product count matches this block.
                        if (oemId == 17)
                        {
                            int?[] oemIds = { 1, 8 };

                            oemProducts = _oemProductList.Where(opm => oemIds.Contains(opm.OEMId)).OrderBy(opm => opm.AliasName).ToList<OEMProductDetail>();
                        }
                        else
                        {
                            oemProducts = _oemProductList.Where(opm => ((opm.OEMId == oemId))).OrderBy(opm => opm.AliasName).ToList<OEMProductDetail>();
                        }


                int _oemProductCount = oemProducts.Count;

                for (int j = 0; j < _oemProductCount; j++)
                {
                      // A product that appears under OEM 1 or 8 is written again here as a second
                      // copy of the same record. Its string and group addresses are shared with
                      // the first copy.
                      _BOEMProductDictionary[oemProducts[j].Id].Write(_binaryWriter);
                      _position += _GetSize(_BOEMProductDictionary[oemProducts[j].Id]);
                }


            }


           


        }


        #endregion OEM Product

        #region OEM
        /// <summary>
        /// Writes each OEM's name, generic code, splash screen file name and version text. It
        /// builds a record pointing at those strings and at the OEM's product block, then writes
        /// all OEM records as one table.
        /// </summary>
        private void _WriteOEMs()
        {
            _BOEMDictionary = new Dictionary<int, BOEM>();
            int _oemCount = _oemList.Count;

            for (int i = 0; i < _oemCount; i++)
            {
                BOEM bOEM = new BOEM();
                bOEM.NameAddress = _position;
                _WriteString(_oemList[i].Name);
                // Needs the block offsets from _WriteOEMProductMapping, which must run first.
                bOEM.FirstOEMProductAddress = _OEMProductOffsetDictionary[_oemList[i].Id];
                bOEM.GenericCodeAddress = _position;
                _WriteString(_oemList[i].GenericCode);

                int oemId = _oemList[i].Id;
                List<OEMProductDetail> oemProducts = null; 
                    // This filter must stay identical to the one in _WriteOEMProductMapping.
                    // Otherwise OEMProductCount would no longer describe the block at
                    // FirstOEMProductAddress.
                    if (oemId == 17)
                    {
                        int?[] oemIds = { 1, 8 };

                        oemProducts = _oemProductList.Where(opm => oemIds.Contains(opm.OEMId)).OrderBy(opm => opm.AliasName).ToList<OEMProductDetail>();
                    }
                    else
                    {
                        oemProducts = _oemProductList.Where(opm => ((opm.OEMId == oemId))).OrderBy(opm => opm.AliasName).ToList<OEMProductDetail>();
                    }

                bOEM.OEMProductCount = Convert.ToUInt16(oemProducts.Count);

                bOEM.SplashScreenAddress = _position;
                _WriteString(_oemList[i].SplashScreenFileName);

                bOEM.VersionTextAddress = _position;
                _WriteString(_oemList[i].VersionText);

                bOEM.Id = Convert.ToUInt16(oemId);
                // Convert.ToByte throws for a DefaultLanguageId above 255.
                bOEM.DefaultLanguageId = Convert.ToByte(_oemList[i].DefaultLanguageId);

                _BOEMDictionary.Add(_oemList[i].Id, bOEM);
            }


            _WriteOEMOffsets();
        }
        private void _WriteOEMOffsets()
        {
            int _count = _oemList.Count;

            _header.FirstOEMAddress = _position;
            // Overwrites the count already set by _WriteOEMProductMapping with the same value,
            // since both take the OEM list's Count.
            _header.OEMCount = Convert.ToUInt16(_count);

            _OEMOffsetDictionary = new Dictionary<int, uint>();

            for (int i = 0; i < _count; i++)
            {
                _OEMOffsetDictionary.Add(_oemList[i].Id, _position);

                _BOEMDictionary[_oemList[i].Id].Write(_binaryWriter);

                _position += _GetSize(_BOEMDictionary[_oemList[i].Id]);
            }
        }

        #endregion

        #region Menus
        /// <summary>
        /// Writes the Menus that is stored in the database and stores the offsets for each Parameter
        /// </summary>
        private void _WriteMenus()
        {
            // Builds one record per menu, writes them all contiguously, then appends each parent's
            // ordered list of child record offsets and patches its address into the parent record.
            // Finally it appends the table of top-level menus.
            _menuService = new MenuService();

            _menuList = _menuService.GetAllMenus();

            _BMenuDictionary = new Dictionary<int, BMenu>();

            #region Write Menu

            for (int i = _menuList.Count, j = 0; j < i; j++)
            {
                BMenu bMenu = new BMenu();
                // A flagged menu must have at least one OEM menu row, because the count and offset
                // lookups throw KeyNotFoundException otherwise.
                if (Convert.ToBoolean(_menuList[j].HasOEMSpecificName))
                {
                    bMenu.HasOEMSpecificName = 1;
                    bMenu.OEMNameCount = Convert.ToUInt16(_OEMMenuCounts[_menuList[j].Id]);
                    bMenu.FistOEMBasedNameAddress = Convert.ToUInt32(_OEMMenuOffsetDictionary[_menuList[j].Id]);
                }
                else
                {
                    bMenu.HasOEMSpecificName = 0;
                }

                if (_menuList[j].NameLocalizationDataId.HasValue)
                    bMenu.NameAddress = _LocalizationDataOffsetDictionary[_menuList[j].NameLocalizationDataId.Value];

                // Help text is linked only when both the localization Id is present and the
                // HelpText itself is non-empty.
                if (_menuList[j].HelpTextLocalizationDataId.HasValue)
                {
                    if (!string.IsNullOrEmpty(_menuList[j].HelpText))
                        bMenu.HelpTextAddress = _LocalizationDataOffsetDictionary[_menuList[j].HelpTextLocalizationDataId.Value];

                }

               
                // Addition of child menu here

                int menuId = _menuList[j].Id;
                // Counted with the same ParentMenuId filter that _UpdateChileMenuOffsets uses to
                // build the child list, so the count matches the list length.
                int _childMenuCount = _menuList.Where(m => m.ParentMenuId == menuId).Count();


                bMenu.ChildMenuCount = Convert.ToUInt16(_childMenuCount);
                bMenu.TagId = Convert.ToUInt16(_menuList[j].MenuTagId);
                bMenu.AccessibilityLevelId = Convert.ToUInt16(_menuList[j].AccessibilityLevelId);
                bMenu.Id = Convert.ToUInt16(_menuList[j].Id);
                bMenu.Value = Convert.ToUInt16(_menuList[j].MenuValue);
                bMenu.IsEnabled = Convert.ToByte(_menuList[j].IsEnabled);

                _BMenuDictionary.Add(_menuList[j].Id, bMenu);
            }
            #endregion

            // Records must exist before child lists can be appended and patched into them. The
            // parent table comes last because it stores record offsets.
            _WriteMenuOffsets();
            _UpdateChileMenuOffsets();

            #region Add Parent Menu Offsets

            _WriteOnlyParentMenuOffsets();

            #endregion  Add Parent Menu Offsets
        }

        /// <summary>
        /// Writes an (Id, record offset) pair for each top-level menu, in the dictionary's
        /// enumeration order.
        /// </summary>
        private void _WriteOnlyParentMenuOffsets()
        {
            Dictionary<int, uint>.Enumerator _itr = _AllParentMenuOffsetDictionary.GetEnumerator();

            bool _firstItemWritten = true;

            // With no top-level menus the count is 0 and FirstParentMenuAddress keeps whatever the
            // header already held.
            _header.ParentMenuCount = Convert.ToUInt16(_AllParentMenuOffsetDictionary.Count);

            while (_itr.MoveNext())
            {
                BParentMenu _bParentMenu = new BParentMenu();
                _bParentMenu.Id = Convert.ToUInt16(_itr.Current.Key);
                _bParentMenu.Address = Convert.ToUInt32(_itr.Current.Value);

                // The header address is taken from the first pair, because the table starts there.
                if (_firstItemWritten)
                {
                    _firstItemWritten = false;
                    _header.FirstParentMenuAddress = _position;
                }

                _bParentMenu.Write(_binaryWriter);

                _position += _GetSize(_bParentMenu);
            }
        }


        private void _WriteMenuOffsets()
        {
            // The first menu record starts here, and every record follows at its fixed size in
            // _menuList order.
            _header.MainMenuAddress = _position; //Storing first menu start Address in header.

            _AllParentMenuOffsetDictionary = new Dictionary<int, uint>();

            _MenuOffsetDictionary = new Dictionary<int, uint>();
            for (int i = _menuList.Count, j = 0; j < i; j++)
            {
                _MenuOffsetDictionary.Add(_menuList[j].Id, _position);

                _BMenuDictionary[_menuList[j].Id].Write(_binaryWriter);

                // ParentMenuId 0 marks a top-level menu. Its record offset goes into the parent
                // table written by _WriteOnlyParentMenuOffsets.
                if (_menuList[j].ParentMenuId == 0)
                {
                    _parentMenuCount++;
                    _AllParentMenuOffsetDictionary.Add(_menuList[j].Id, _position);
                }

                _position += _GetSize(_BMenuDictionary[_menuList[j].Id]);
            }
        }

        /// <summary>
        /// To update the offset values of child menus.
        /// </summary>
        private void _UpdateChileMenuOffsets()
        {
            

            for (int i = _menuList.Count, j = 0; j < i; j++)
            {
                //Take the childMenus of the menu.
                int menuId = _menuList[j].Id;
                // Children are listed in MenuOrder. Each entry is the 4-byte offset of the child's
                // menu record.
                List<MenuDetail> childMenus = _menuList.Where(m => m.ParentMenuId == menuId).OrderBy(m => m.MenuOrder).ToList<MenuDetail>();
                

                int _childMenuCount = childMenus.Count;

                if (_childMenuCount > 0)
                {
                    // Patches the four bytes at offset 12 inside the parent's record, which was
                    // already written, with the address of the list about to be appended. It then
                    // seeks back to _position. Example: a record at 2000 with its list at 9000
                    // gets 9000 in bytes 2012 to 2015.
                    _binaryWriter.Seek((int)_MenuOffsetDictionary[menuId] + 12, SeekOrigin.Begin);
                    _binaryWriter.Write(_position);
                    _binaryWriter.Seek((int)_position, SeekOrigin.Begin);

                    for (int k = 0; k < _childMenuCount; k++)
                    {
                        // BitConverter.GetBytes on a uint gives four bytes, the same width
                        // _position is advanced by below.
                        byte[] offset = BitConverter.GetBytes(_MenuOffsetDictionary[childMenus[k].Id]);


                        _binaryWriter.Write(offset, 0, 4);

                        _position += 4;//Incrementing position for offset value.
                    }
                }
            }
        }

        #endregion Menus

        #region OEM Menus

        /// <summary>
        /// Groups OEM menu rows by MenuId and writes each group's BOEMMenu records contiguously.
        /// For each menu Id it stores the block's start offset and row count for _WriteMenus to
        /// read.
        /// </summary>
        private void _WriteOEMMenus()
        {
            _menuService = new MenuService();

            _oemMenuList = _menuService.GetAllOEMMenus();

            _OEMMenuOffsetDictionary = new Dictionary<int, uint>();
            _OEMMenuCounts = new Dictionary<int, int>();

            // Keeps the first row of each MenuId, in first-appearance order. Only its MenuId is
            // used, to drive one block per distinct menu.
            var groupQuery =
       from x in _oemMenuList
       group x by x.MenuId into g
       select g.First(); 

            

            using (var enumerator = groupQuery.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    // Stored before the block is written, so it marks the first OEM name record of
                    // this menu.
                    _OEMMenuOffsetDictionary.Add(item.MenuId, _position);

                    // Re-filters the whole list, so every row with this MenuId lands in the block,
                    // including rows that are not adjacent in the list.
                    var groupedOEMMenus = _oemMenuList.Where(oemm => (oemm.MenuId == item.MenuId));

                    int _oemMenuCount = 0;
                    foreach (var j in groupedOEMMenus)
                    {
                        _oemMenuCount++;


                        BOEMMenu bOemMenu = new BOEMMenu();

                        bOemMenu.OEMId = Convert.ToUInt16(j.OEMId);

                        // A row with a null NameLocalizationDataId throws
                        // InvalidOperationException from Value.
                        int loc = j.NameLocalizationDataId.Value;

                        bOemMenu.NameAddress = _LocalizationDataOffsetDictionary[loc];


                        bOemMenu.Write(_binaryWriter);

                        _position += _GetSize(bOemMenu);
                    }

                    _OEMMenuCounts.Add(item.MenuId, _oemMenuCount);



                }
            }
        }

        #endregion OEM Menus

        #region helper methods

        /// <summary>
        /// Returns the marshaled size of the record's type. Each record's Write must emit exactly
        /// this many bytes, or every offset after it is wrong.
        /// </summary>
        private uint _GetSize(BSerializer obj)
        {
            return Convert.ToUInt32(Marshal.SizeOf(obj));
        }


        /// <summary>
        /// writes a string to the current file stream
        /// </summary>
        /// <param name="data"></param>
        private void _WriteString(string data)
        {
            
            // A null or empty string is written as one zero byte, so its address still points at a
            // valid empty string.
            if (string.IsNullOrEmpty(data))
            {
                byte[] dataB = _ascii.GetBytes("\0");

                _binaryWriter.Write(dataB);

                _position += Convert.ToUInt32(dataB.Length);
            }
            else
            {
                //Added to replace the new line in the string.
                data = data.Replace("\\n", "\n");

                //Added to replace the tab character in the string.
                data = data.Replace("\\t", "\t");

                // The terminator is appended before conversion so it is counted in the byte length
                // that advances _position.
                data = data + "\0";

                // Produces one byte per char. "Hi\n" plus the terminator becomes four bytes.
                byte[] dataB = getByteAray(data);

                _binaryWriter.Write(dataB);

                _position += Convert.ToUInt32(dataB.Length);
            }
        }

        private byte[] getByteAray(string data)
        {
            // The buffer length is the char count, so the on-disk length always equals the string
            // length.
            byte[] buffer=new byte[data.Length]; 
            int index = 0;

            foreach(char d in data.ToCharArray())
            { 
                // Keeps only the low 8 bits of each char. 'é' (U+00E9) becomes 0xE9, and a char
                // such as U+20AC becomes 0xAC.
                buffer[index] = (byte)d;

                index++;
            }

            return buffer;
        }

        /// <summary>
        /// Null becomes 0. Values outside 0 to 255 make Convert.ToByte throw OverflowException.
        /// </summary>
        private byte _GetByte(int? data)
        {
            return data.HasValue ? Convert.ToByte(data.Value) : Convert.ToByte(0);
        }
        /// <summary>
        /// Null and false become 0, and true becomes 1.
        /// </summary>
        private byte _GetByte(bool? data)
        {
            return data.HasValue ? Convert.ToByte(data.Value) : Convert.ToByte(0);
        }

        private byte _GetByte(bool data)
        {
            return Convert.ToByte(data);
        }
        #endregion helper methods
        #endregion private methods


    }


}
