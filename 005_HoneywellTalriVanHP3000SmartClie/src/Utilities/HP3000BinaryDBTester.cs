/*
 * Parses a binary product and menu database into in-memory record lists, then hands the parsed
 * menus to MenuService. The constructor runs the readers in a fixed order. The header supplies the
 * counts and start offsets for the OEM, product, group and parameter tables. Later readers follow
 * offsets stored in records already read, and fill names by id lookups in earlier lists. All
 * readers share the one _dbFileStream and position it with Seek from the file start. Two-byte
 * values are little-endian, and text sits at offsets as zero-terminated byte runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// OEM record as read by ReadOEMs. The byte arrays keep each 4-byte file offset exactly as
    /// stored, and BitConverter.ToInt32 turns it into a position before seeking.
    /// </summary>
    public class OEMFromFile
    {
        /// <summary>
        /// Number of 24-byte entries in the table at OEMProductAddress; ReadOEMProducts iterates
        /// exactly this many.
        /// </summary>
        public int OEMProductCount;
        public int Id;

        public string Name { get; set; }
        public string SplashScreenName { get; set; }
        public string VersionText { get; set; }

        public byte[] NameAddress = new byte[4];
        public byte[] SplashScreenNameAddress = new byte[4];
        public byte[] VersionTextAddress = new byte[4];
        public byte[] OEMProductAddress = new byte[4];

        public OEMFromFile()
        {

        }

    }

    /// <summary>
    /// ReadProducts fills only NameAddress, Name and Id from each 14-byte product entry.
    /// </summary>
    public class ProductFromFile
    {
        public int Id;
        public int QtyDownloaded;
        public int ProductId1;
        public int ProductId2;

        public string Name { get; set; }
        public string ProductDescription { get; set; }

        public byte[] NameAddress = new byte[4];
        public byte[] ProductDescriptionAddress = new byte[4];

        public ProductFromFile()
        {

        }


    }

    /// <summary>
    /// Group from a 14-byte entry: the name offset is at +0, and GroupTypeId, Id and an asset flag
    /// are two-byte values at +8, +10 and +12.
    /// </summary>
    public class GroupFromFile
    {
        public int Id;

        public string Name { get; set; }
        public int GroupTypeId { get; set; }
        public int ParentGroupId { get; set; }
        public bool IsAsset { get; set; }

        public byte[] NameAddress = new byte[4];
        public byte[] ParentGroupAddress = new byte[4];

        public GroupFromFile()
        {

        }

    }


    /// <summary>
    /// Parameter from an 18-byte entry. ParameterTypeAddress (entry +12) is the offset ReadOptions
    /// follows to find this parameter's option list, and Id follows it at +16.
    /// </summary>
    public class ParameterFromFile
    {
        public string ParameterType;
        public int Id;

        public string Name { get; set; }
        public string Heading { get; set; }
        public string HelpText { get; set; }
      
        public byte[] NameAddress = new byte[4];
        public byte[] HeadingAddress = new byte[4];
        public byte[] HelpTextAddress = new byte[4];
        public byte[] ParameterTypeAddress = new byte[4];

        public ParameterFromFile()
        {

        }


    }

    /// <summary>
    /// Option owned by the parameter whose Id is copied into ParameterId. NameAddress leads to a
    /// further 4-byte offset, and only that second offset points at the text.
    /// </summary>
    public class OptionFromFile
    {
        public int Id;
        public int ParameterId;

        public string Name { get; set; }
        
        public byte[] NameAddress = new byte[4];
        public OptionFromFile()
        {

        }


    }

    /// <summary>
    /// One entry of an OEM's 24-byte product table: four offsets, then group count, OEM id, product
    /// id and Id as two-byte values. OEMProductName is taken from ProductList by ProductId, not
    /// from OEMProductNameAddress.
    /// </summary>
    public class OEMProductFromFile
    {

        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int Id { get; set; }

        public string OEMProductName { get; set; }

        public int OEMProductGroupCount { get; set; }

        public byte[] OEMAddress = new byte[4];
        public byte[] ProductAddress = new byte[4];
        public byte[] OEMProductNameAddress = new byte[4];
        public byte[] FirstOEMProductGroupAddress = new byte[4];

        public OEMProductFromFile()
        {

        }

    }
    /// <summary>
    /// 26-byte product-group entry. OEMId and ProductId are copied from the owning OEM and OEM
    /// product rather than read from the file, and GroupName is looked up in GroupList by GroupId.
    /// </summary>
    public class OEMProductGroupFromFile
    {
        public string GroupName { get; set; }
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int GroupId { get; set; }
        public int Id { get; set; }

        public int OEMProductGroupParameterCount { get; set; }

        public byte[] OEMAddress = new byte[4];
        public byte[] ProductAddress = new byte[4];
        public byte[] GroupAddress = new byte[4];
        public byte[] FirstOEMProductGroupParameterAddress = new byte[4];

        public OEMProductGroupFromFile()
        {

        }

    }

    /// <summary>
    /// 26-byte group-parameter entry. OEMId is inherited from the owning product group, while
    /// ProductId, GroupId, ParameterId and Id are read from the entry.
    /// </summary>
    public class OEMProductGroupParameterFromFile
    {
        public string ParameterName { get; set; }
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        public int Id { get; set; }

       
        public byte[] OEMAddress = new byte[4];
        public byte[] ProductAddress = new byte[4];
        public byte[] GroupAddress = new byte[4];
        public byte[] ParameterAddress = new byte[4];

        public OEMProductGroupParameterFromFile()
        {

        }

    }
    /// <summary>
    /// All parsing happens inside the constructor, so the public lists are populated once
    /// construction returns.
    /// </summary>
    public class HP3000BinaryDBTester
    {
        private Guid _userId = new Guid("190DFCB9-A6B2-4413-B0C7-09C33668A1E9");
        private ASCIIEncoding ascii;
        private FileStream _dbFileStream;
        private string _fileName = @"C:\Users\jdoe\Desktop\HP3000BinaryDB.data";
        private List<MenuDetail> _menuList = new List<MenuDetail>();

        /// <summary>
        /// Each list is created afresh by its reader, so it is null until the constructor has
        /// reached that reader.
        /// </summary>
        public List<OEMFromFile> OemList;
        public List<ProductFromFile> ProductList;
        public List<ParameterFromFile> ParameterList;
        public List<OptionFromFile> OptionList;
        public List<GroupFromFile> GroupList;
        public List<OEMProductFromFile> OemProductList;
        public List<OEMProductGroupFromFile> OemProductGroupList;
        public List<OEMProductGroupParameterFromFile> OemProductGroupParameterList;
        
        /// <summary>
        /// Start offsets and counts set by ReadHeader; every table reader loops on one of these
        /// counts or seeks from one of these offsets.
        /// </summary>
        private int _firstMenuAddress;
        private int _firstOEMAddress;
        private int _firstProductAddress;
        private int _firstGroupAddress;
        private int _firstParameterddress;
        private int _firstLanguageAddress;
        private int _firstAllParentMenus;

        private int _allParentMenuCount;
        private int _languageCount;
        private int _OEMCount;
        private int _ProductCount;
        private int _GroupCount;
        private int _ParameterCount;

        public HP3000BinaryDBTester()
        {
            MenuService _menuService = new MenuService();

            var prev = DateTime.Now;

            // FileMode.Open throws if the file is absent; that happens before the try, so there is
            // no stream to close.
            _dbFileStream = new FileStream(_fileName, FileMode.Open);
            try
            {
                // Must run first, because every later reader depends on the counts and offsets it
                // stores.
                ReadHeader();

                ReadOEMs();

                ReadProducts();

                ReadGroups();

                ReadParameters();

                // Needs OemList for each OEM's table offset and product count, and ProductList for
                // the product names.
                ReadOEMProducts();

                // Walks OemProductList per OEM, so ReadOEMProducts must already have run; group
                // names come from GroupList.
                ReadProductGroups();

                // Filters OemProductGroupList by OEM and product id, so ReadProductGroups must
                // come first; names come from ParameterList.
                ReadGroupParameters();

                ReadOptions();

                // The root menu gets parent id 0. The recursive walk appends in pre-order, so
                // every parent precedes its children in _menuList.
                ReadMenus(_firstMenuAddress, 0);

                // Menus reach the service only after the whole file has parsed. An exception in
                // any reader skips this loop, and finally still closes the stream.
                foreach (var menu in _menuList)
                {
                    _menuService.Add(menu);
                }
            }
            finally
            {
                _dbFileStream.Close();
            }
        }

        /// <summary>
        /// For each parameter, reads a block at ParameterTypeAddress: a 4-byte option-table offset
        /// at +4 and a two-byte option count at +8. The table is an array of 4-byte offsets, one
        /// per option record. Each option record holds, at +0, an offset to a second offset that
        /// points at the name text, and at +4 the option Id.
        /// </summary>
        private void ReadOptions()
        {
           OptionList = new List<OptionFromFile>();

           var parameterCount = ParameterList.Count;

           for (int i = 0; i < parameterCount; i++)
           {
               // Parameters sharing an Id have their options read once. A parameter with zero
               // options adds nothing, so it never blocks a later parameter with the same Id.
               var repeatCheck = OptionList.Where(o => o.ParameterId == ParameterList[i].Id).Any();

               if (repeatCheck == false)
               {

                   _dbFileStream.Seek(BitConverter.ToInt32(ParameterList[i].ParameterTypeAddress, 0) + 4, SeekOrigin.Begin);

                   var localFirstOptionAddress = new byte[4];

                   _dbFileStream.Read(localFirstOptionAddress, 0, 4);

                    var localOptionCount = ReadTwoByteInt();

                    for (int j = 0; j < localOptionCount; j++)
                    {
                       var option = new OptionFromFile();

                        // Example: with the option table at 0x200, the third option (j = 2) takes
                        // its record offset from 0x208.
                        _dbFileStream.Seek(BitConverter.ToInt32(localFirstOptionAddress, 0) + j*4, SeekOrigin.Begin);

                        var localOptionAddress = new byte[4];

                        _dbFileStream.Read(localOptionAddress, 0, 4);

                        _dbFileStream.Seek(BitConverter.ToInt32(localOptionAddress, 0), SeekOrigin.Begin);

                        _dbFileStream.Read(option.NameAddress, 0, 4);

                        // First hop of two: NameAddress leads to a 4-byte offset, and that offset
                        // leads to the zero-terminated text.
                        _dbFileStream.Seek(BitConverter.ToInt32(option.NameAddress, 0), SeekOrigin.Begin);

                        var localAddress = new byte[4];

                        _dbFileStream.Read(localAddress, 0, 4);

                        _dbFileStream.Seek(BitConverter.ToInt32(localAddress, 0), SeekOrigin.Begin);

                        option.Name = ReadString();

                        // The name reads moved the stream, so it returns to the option record to
                        // take Id at +4.
                        _dbFileStream.Seek(BitConverter.ToInt32(localOptionAddress, 0) + 4, SeekOrigin.Begin);

                        option.Id = ReadTwoByteInt();

                        option.ParameterId = ParameterList[i].Id;

                        OptionList.Add(option);
                    }

               }
               
           }
        }

        /// <summary>
        /// Reads _OEMCount 20-byte entries from _firstOEMAddress. Each entry holds three string
        /// offsets at +0, +4 and +8, the OEM product table offset at +12, the product count at +16
        /// and the Id at +18.
        /// </summary>
        private void ReadOEMs()
        {

            OemList = new List<OEMFromFile>();

            for (int i = 0; i < _OEMCount; i++)
            {
                _dbFileStream.Seek(_firstOEMAddress + i * 20, SeekOrigin.Begin);

                var oemFromFile = new OEMFromFile();

                _dbFileStream.Read(oemFromFile.NameAddress, 0, 4);

                _dbFileStream.Seek(BitConverter.ToInt32(oemFromFile.NameAddress, 0), SeekOrigin.Begin);

                oemFromFile.Name = ReadString();

                // Reading a string leaves the stream at the end of that text, so the next field is
                // reached by seeking back into the entry. Example: entry 2 of a table at 0x100 has
                // its splash screen offset at 0x100 + 40 + 4 = 0x12C.
                _dbFileStream.Seek(_firstOEMAddress + i * 20 + 4, SeekOrigin.Begin);

                _dbFileStream.Read(oemFromFile.SplashScreenNameAddress, 0, 4);

                _dbFileStream.Seek(BitConverter.ToInt32(oemFromFile.SplashScreenNameAddress, 0), SeekOrigin.Begin);

                oemFromFile.SplashScreenName = ReadString();

                _dbFileStream.Seek(_firstOEMAddress + i * 20 + 8, SeekOrigin.Begin);

                _dbFileStream.Read(oemFromFile.VersionTextAddress, 0, 4);

                _dbFileStream.Seek(BitConverter.ToInt32(oemFromFile.VersionTextAddress, 0), SeekOrigin.Begin);

                oemFromFile.VersionText = ReadString();


                _dbFileStream.Seek(_firstOEMAddress + i * 20 + 12, SeekOrigin.Begin);

                _dbFileStream.Read(oemFromFile.OEMProductAddress, 0, 4);

                // No seek is needed here: the two-byte count and Id follow directly after the
                // 4-byte offset read just above.
                oemFromFile.OEMProductCount = ReadTwoByteInt();

                oemFromFile.Id = ReadTwoByteInt();

                OemList.Add(oemFromFile);
                
            }


        }

        /// <summary>
        /// Products are 14-byte entries, with the name offset at +0 and the two-byte Id at +8.
        /// </summary>
        private void ReadProducts()
        {
            ProductList = new List<ProductFromFile>();

            for (int i = 0; i < _ProductCount; i++)
            {
                var product = new ProductFromFile();
                _dbFileStream.Seek(_firstProductAddress + i * 14, SeekOrigin.Begin);

                _dbFileStream.Read(product.NameAddress, 0, 4);

                var localTest = ByteArrayToString(product.NameAddress);

                _dbFileStream.Seek(BitConverter.ToInt32(product.NameAddress, 0), SeekOrigin.Begin);

                product.Name = ReadString();

                _dbFileStream.Seek(_firstProductAddress + i * 14 + 8, SeekOrigin.Begin);

                product.Id = ReadTwoByteInt();

                ProductList.Add(product);
            }

        }



        /// <summary>
        /// Same 14-byte stride as products, but three consecutive two-byte values are read from +8.
        /// </summary>
        private void ReadGroups()
        {
            GroupList = new List<GroupFromFile>();

            for (int i = 0; i < _GroupCount; i++)
            {
                var group = new GroupFromFile();

                _dbFileStream.Seek(_firstGroupAddress + i * 14, SeekOrigin.Begin);

                _dbFileStream.Read(group.NameAddress, 0, 4);

                var localTest = ByteArrayToString(group.NameAddress);

                _dbFileStream.Seek(BitConverter.ToInt32(group.NameAddress, 0), SeekOrigin.Begin);

                group.Name = ReadString();

                _dbFileStream.Seek(_firstGroupAddress + i * 14 + 8, SeekOrigin.Begin);

                group.GroupTypeId = ReadTwoByteInt();

                group.Id = ReadTwoByteInt();

                // Any nonzero value becomes true, including a negative one from ReadTwoByteInt.
                group.IsAsset = Convert.ToBoolean(ReadTwoByteInt());

                GroupList.Add(group);
            }

        }

        /// <summary>
        /// 18-byte entries: the name offset at +0, then the parameter type offset at +12 and the Id
        /// at +16, read back to back after one seek.
        /// </summary>
        private void ReadParameters()
        {

            ParameterList = new List<ParameterFromFile>();

            for (int i = 0; i < _ParameterCount; i++)
            {
                var parameter = new ParameterFromFile();

                _dbFileStream.Seek(_firstParameterddress + i * 18, SeekOrigin.Begin);

                _dbFileStream.Read(parameter.NameAddress, 0, 4);

                var localTest = ByteArrayToString(parameter.NameAddress);

                _dbFileStream.Seek(BitConverter.ToInt32(parameter.NameAddress, 0), SeekOrigin.Begin);

                parameter.Name = ReadString();

                _dbFileStream.Seek(_firstParameterddress + i * 18 + 12, SeekOrigin.Begin);

                _dbFileStream.Read(parameter.ParameterTypeAddress, 0, 4);

                parameter.Id = ReadTwoByteInt();

                ParameterList.Add(parameter);
            }



        }

        /// <summary>
        /// For each OEM, reads OEMProductCount 24-byte entries from its OEMProductAddress. The four
        /// offsets and four two-byte values are read in sequence after a single seek per entry.
        /// </summary>
        private void ReadOEMProducts()
        {
            OemProductList = new List<OEMProductFromFile>();

            for (int i = 0; i < _OEMCount; i++)
            {
                for (int j = 0; j < OemList[i].OEMProductCount; j++)
                {
                    var oemProductFromFile = new OEMProductFromFile();

                    _dbFileStream.Seek(BitConverter.ToInt32(OemList[i].OEMProductAddress, 0) + j * 24, SeekOrigin.Begin);

                    _dbFileStream.Read(oemProductFromFile.OEMAddress, 0, 4);

                    _dbFileStream.Read(oemProductFromFile.ProductAddress, 0, 4);

                    _dbFileStream.Read(oemProductFromFile.OEMProductNameAddress, 0, 4);

                    _dbFileStream.Read(oemProductFromFile.FirstOEMProductGroupAddress, 0, 4);

                    oemProductFromFile.OEMProductGroupCount = ReadTwoByteInt();

                    oemProductFromFile.OEMId = ReadTwoByteInt();

                    oemProductFromFile.ProductId  = ReadTwoByteInt();

                    oemProductFromFile.Id = ReadTwoByteInt();

                    var product = ProductList.Where(p => p.Id == oemProductFromFile.ProductId).FirstOrDefault();

                    // A ProductId with no match in ProductList leaves OEMProductName null.
                    if (product != null)
                    {
                        oemProductFromFile.OEMProductName  = ProductList.Where(p => p.Id == oemProductFromFile.ProductId).FirstOrDefault().Name;
                    }
                    else
                    {
                            
                    }

                    OemProductList.Add(oemProductFromFile);
                }
            }

        }

        /// <summary>
        /// For each OEM, selects its entries from OemProductList by OEMId. It then reads
        /// OEMProductGroupCount 26-byte entries from each entry's FirstOEMProductGroupAddress.
        /// </summary>
        private void ReadProductGroups()
        {
            OemProductGroupList = new List<OEMProductGroupFromFile>();

            for (int i = 0; i < _OEMCount; i++)
                 {
                var oemProductFilteredList = OemProductList.Where(op => op.OEMId == OemList[i].Id).ToList();

                for (int j = 0; j < oemProductFilteredList.Count; j++)
                {
                    for (int k = 0; k < oemProductFilteredList[j].OEMProductGroupCount; k++)
                    {
                        var oemProductGroupFromFile = new OEMProductGroupFromFile();

                        // Example: the third group (k = 2) of a table at 0x400 starts at 0x400 +
                        // 52 = 0x434.
                        _dbFileStream.Seek(BitConverter.ToInt32(oemProductFilteredList[j].FirstOEMProductGroupAddress, 0) + k * 26, SeekOrigin.Begin);

                        _dbFileStream.Read(oemProductGroupFromFile.OEMAddress, 0, 4);

                        _dbFileStream.Read(oemProductGroupFromFile.ProductAddress, 0, 4);

                        _dbFileStream.Read(oemProductGroupFromFile.GroupAddress, 0, 4);

                        _dbFileStream.Read(oemProductGroupFromFile.FirstOEMProductGroupParameterAddress, 0, 4);

                        oemProductGroupFromFile.OEMProductGroupParameterCount = ReadTwoByteInt();

                        oemProductGroupFromFile.OEMId = OemList[i].Id;

                        // The two-byte values at +18 and +20 are read only to advance the stream
                        // to GroupId at +22 and Id at +24.
                        var temp1 = ReadTwoByteInt();

                        oemProductGroupFromFile.ProductId = oemProductFilteredList[j].ProductId;

                        var temp = ReadTwoByteInt();

                        oemProductGroupFromFile.GroupId = ReadTwoByteInt();

                        oemProductGroupFromFile.Id = ReadTwoByteInt();

                        var group = GroupList.Where(p => p.Id == oemProductGroupFromFile.GroupId).FirstOrDefault();

                        // A GroupId that is missing from GroupList leaves GroupName null.
                        if (group != null)
                        {
                            oemProductGroupFromFile.GroupName = group.Name;
                        }

                        OemProductGroupList.Add(oemProductGroupFromFile);
                    }
                }
            }
        }

        /// <summary>
        /// For each OEM product, selects its groups by ProductId and OEMId. It then reads
        /// OEMProductGroupParameterCount 26-byte entries from each group's
        /// FirstOEMProductGroupParameterAddress.
        /// </summary>
        private void ReadGroupParameters()
        {
            OemProductGroupParameterList = new List<OEMProductGroupParameterFromFile>();

            for (int i = 0; i < _OEMCount; i++)
            {
                var oemProductFilteredList = OemProductList.Where(op => op.OEMId == OemList[i].Id).ToList();

                for (int j = 0; j < oemProductFilteredList.Count; j++)
                {
                    var oemProductGroupFiltered = OemProductGroupList.Where(opg => opg.ProductId == oemProductFilteredList[j].ProductId && opg.OEMId == OemList[i].Id).ToList();

                    for (int k = 0; k < oemProductGroupFiltered.Count; k++)
                    {
                        for (int h = 0; h < oemProductGroupFiltered[k].OEMProductGroupParameterCount; h++)
                        {
                            var oemProductGroupParameterFromFile = new OEMProductGroupParameterFromFile();

                            _dbFileStream.Seek(BitConverter.ToInt32(oemProductGroupFiltered[k].FirstOEMProductGroupParameterAddress, 0) + h * 26, SeekOrigin.Begin);

                            _dbFileStream.Read(oemProductGroupParameterFromFile.OEMAddress, 0, 4);

                            _dbFileStream.Read(oemProductGroupParameterFromFile.ProductAddress, 0, 4);

                            _dbFileStream.Read(oemProductGroupParameterFromFile.GroupAddress, 0, 4);

                            _dbFileStream.Read(oemProductGroupParameterFromFile.ParameterAddress, 0, 4);

                            oemProductGroupParameterFromFile.OEMId = oemProductGroupFiltered[k].OEMId;

                            // The value at +16 is read and not stored. ProductId, GroupId,
                            // ParameterId and Id follow at +18, +20, +22 and +24.
                            var temp1 = ReadTwoByteInt();

                            oemProductGroupParameterFromFile.ProductId = ReadTwoByteInt();

                            oemProductGroupParameterFromFile.GroupId = ReadTwoByteInt();

                            oemProductGroupParameterFromFile.ParameterId = ReadTwoByteInt();

                            oemProductGroupParameterFromFile.Id = ReadTwoByteInt();

                            var parameter = ParameterList.Where(p => p.Id == oemProductGroupParameterFromFile.ParameterId).FirstOrDefault();

                            // A ParameterId that is missing from ParameterList leaves
                            // ParameterName null.
                            if (parameter != null)
                            {
                                oemProductGroupParameterFromFile.ParameterName = parameter.Name;
                            }
                            else
                            {
                                 
                            }

                            OemProductGroupParameterList.Add(oemProductGroupParameterFromFile);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Formats the bytes as uppercase hex in array order with the separators removed; {0x0A,
        /// 0xFF} gives "0AFF".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        private void ReadParametersold()
        {
        }

        /// <summary>
        /// Reads one menu record at menuAddress, then recurses depth-first into its children,
        /// passing this record's Id as their parent. The record holds an offset to a name block at
        /// +0 and an offset to the child table at +4. It then holds, as two-byte values, the child
        /// count, menu tag id, accessibility level id and Id at +8, +10, +12 and +14.
        /// </summary>
        private void ReadMenus(int menuAddress, int parentId)
        {
            var menu = new MenuDetail();

            //set file  position at menu start address
            _dbFileStream.Seek(menuAddress, SeekOrigin.Begin);

            //read menu name address
            var menuNameAddress = new byte[4];
            _dbFileStream.Read(menuNameAddress, 0, 4);

            //read menu child menu address
            var menuChildMenuStartAddress = new byte[4];
            _dbFileStream.Seek(menuAddress + 4, SeekOrigin.Begin);
            _dbFileStream.Read(menuChildMenuStartAddress, 0, 4);
            int menuChildMenuStartAddressinInt = BitConverter.ToInt32(menuChildMenuStartAddress, 0);

            //read child count
            _dbFileStream.Seek(menuAddress + 8, SeekOrigin.Begin);
            int childCount = ReadTwoByteInt();
            int menutagId = ReadTwoByteInt();
            int accesibilityId = ReadTwoByteInt();
            int id = ReadTwoByteInt();

            menu.MenuTagId = menutagId;
            menu.AccessibilityLevelId = accesibilityId;
            menu.Id = id;
            menu.CreatedBy = "JDOE";
            menu.ParentMenuId = parentId;

            _dbFileStream.Seek(BitConverter.ToInt32(menuNameAddress, 0), SeekOrigin.Begin);
          // The name block holds two 4-byte offsets: first the menu name text, then the
          // accessibility level name text. The second offset directly follows the first, so it is
          // read without a seek.
          int nameAddress =   ReadAddressInInteger(BitConverter.ToInt32(menuNameAddress, 0));
          int accesibilityAddress = ReadAddressInInteger();
          _dbFileStream.Seek(nameAddress, SeekOrigin.Begin);
           
            menu.Name = ReadString();

            _dbFileStream.Seek(accesibilityAddress, SeekOrigin.Begin);

            menu.AccessibilityLevelName = ReadString();

            // Added before its children are read, which gives _menuList its pre-order.
            _menuList.Add(menu);

            _dbFileStream.Seek(menuChildMenuStartAddressinInt, SeekOrigin.Begin);

            for (int i = 0; i < childCount; i++)
            {
                // Re-seeks on every pass because the recursive call below leaves the stream
                // wherever the child's last read ended.
                _dbFileStream.Seek(menuChildMenuStartAddressinInt + i * 4, SeekOrigin.Begin);

                var childMenuLocalAddress = new byte[4];
                _dbFileStream.Read(childMenuLocalAddress, 0, 4);
                int childMenuLocalAddressinInt = BitConverter.ToInt32(childMenuLocalAddress, 0);
                // Example: with the child table at 0x800, the second child's record offset is read
                // from 0x804.
                ReadMenus(childMenuLocalAddressinInt, id);
            }
        }
 
        /// <summary>
        /// Reads single bytes up to a zero byte or the end of the file. Multi-byte UTF-8 text
        /// survives because bytes are collected before decoding.
        /// </summary>
        private string ReadString()
        {
            var lst = new List<byte>();

            var localBytes = new byte[1];

            while (true)
            {
                if (_dbFileStream.Read(localBytes, 0, 1) == 0)
                {
                    break;
                }

                // A lone 0x00 byte decodes to "\0", which ends the string. The terminator is not
                // kept, and the stream is left just past it.
                if (Encoding.UTF8.GetString(localBytes) == "\0")
                {
                    break;
                }
                else
                {
                    lst.Add(localBytes[0]);
                }

            }

            // If the first byte is zero, the result is an empty string.
            return Encoding.UTF8.GetString(lst.ToArray());
        }

        /// <summary>
        /// Header layout: OEM count at 2 and first OEM offset at 4; product count at 8 and offset
        /// at 10; group count at 14 and offset at 16; parameter count at 20 and offset at 22. Then
        /// come the language count at 26 and offset at 28, the first menu offset at 32, and the
        /// parent menu count at 36 with its offset at 38. Each count is read wherever the previous
        /// 4-byte read ended, so the explicit locations and the sequential reads must stay in step.
        /// </summary>
        private void ReadHeader()
        {
            _dbFileStream.Seek(2, SeekOrigin.Begin);

            _OEMCount = ReadTwoByteInt();

            _firstOEMAddress = ReadAddressInInteger(4);

            _ProductCount = ReadTwoByteInt();

            _firstProductAddress = ReadAddressInInteger(10);

            _GroupCount = ReadTwoByteInt();

            _firstGroupAddress = ReadAddressInInteger(16);

            _ParameterCount = ReadTwoByteInt();

            _firstParameterddress = ReadAddressInInteger(22);

            _languageCount = ReadTwoByteInt();

            _firstLanguageAddress = ReadAddressInInteger(28);

            _firstMenuAddress = ReadAddressInInteger(32);

            _allParentMenuCount = ReadTwoByteInt();

            _firstAllParentMenus = ReadAddressInInteger(38);
        }

        /// <summary>
        /// Reads 4 bytes at the current position and advances it by 4.
        /// </summary>
        private byte[] ReadAddress()
        {
            var address = new byte[4];
            _dbFileStream.Read(address, 0, 4);
            return address;

        }
        /// <summary>
        /// Converts in the machine's byte order through BitConverter.ToInt32, which is
        /// little-endian on x86 and x64.
        /// </summary>
        private int ReadAddressInInteger()
        {
            return BitConverter.ToInt32(ReadAddress(), 0);
        }

        /// <summary>
        /// Leaves the stream at location + 4, which ReadHeader relies on to read the count that
        /// follows.
        /// </summary>
        private int ReadAddressInInteger(int location)
        {
            _dbFileStream.Seek(location, SeekOrigin.Begin);
            return ReadAddressInInteger();
        }

        /// <summary>
        /// The second byte is the high byte. Example: bytes 0x34, 0x12 give 0x1234 = 4660, and
        /// bytes 0xFF, 0xFF give -1 because the result is a signed short.
        /// </summary>
        private short ReadTwoByteInt()
        {
            var twobyteCount = new byte[2];

            _dbFileStream.Read(twobyteCount, 0, 2);

            var d1 = twobyteCount[0];

            var d2 = twobyteCount[1];

            short i = (short)((d2 << 8) | d1);
            return i;
        }

        /// <summary>
        /// Returns the byte as 0 to 255, or -1 at the end of the stream, as FileStream.ReadByte
        /// does.
        /// </summary>
        private int ReadByte()
        {
            return _dbFileStream.ReadByte();
        }

        /// <summary>
        /// Simple menu tree node, in which ChildCount is held as text.
        /// </summary>
        class MyMenu
        {
            public string Name { get; set; }
            public string ParentName { get; set; }
            public string ChildCount { get; set; }
            public List<MyMenu>  ChildMenus { get; set; }
        }


    }
}
