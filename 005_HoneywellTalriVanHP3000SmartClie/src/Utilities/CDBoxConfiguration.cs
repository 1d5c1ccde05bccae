/*
 * Converts a text .mls configuration into a binary .cfg file and then a regenerated .mls text
 * file, all from the CDBoxConfiguration constructor. The constructor caches product, group,
 * parameter and option tables from HP3000Entities. It reads the input's item and option rows and
 * maps each item through the HP2000DBParser tables to a CDBoxGroup holding CDBoxParameter entries.
 * It then calls _generateConfig and _generateMLSFile, in that order. _generateMLSFile reads the
 * .cfg back, resolves each group, parameter and option through the binary database at
 * nextGenDBFilePath, and writes "<name>_Generated.mls". The database reader is a field shared by
 * the Extraction helpers, and each helper seeks to its own address before it reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// Holds one converted group: its name, its ids from the product-group table, and the
    /// parameters found for it.
    /// </summary>
    public class CDBoxGroup
    {
        private List<CDBoxParameter> _cdBoxParameters;

        public CDBoxGroup()
        {
            _cdBoxParameters=new List<CDBoxParameter>();
        }
        public string Name { get; set; }
        public int ProductGroupId { get; set; }
        public int GroupId { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// The property is read-only, but the list it returns can be changed: _LoadChilds adds to
        /// it through this getter, and _generateConfig writes the entries in list order.
        /// </summary>
        public List<CDBoxParameter> CdBoxParameters {get { return _cdBoxParameters; } }
    }

    /// <summary>
    /// One menu setting: the old type and option names from the HP2000 tables, and the ids they map
    /// to in the parameter-option table. NewOptionId and NewParameterType stay 0 when no match
    /// exists.
    /// </summary>
    public class CDBoxParameter
    {
        public string OldParameterTypeName { get; set; }
        public string OldOptionName { get; set; }
        public int NewParameterType { get; set; }
        public int NewOptionId { get; set; }
        public int ParameterId { get; set; }
    }
    public class CDBoxConfiguration
    {
       #region Conversion
        const int MLSref = 0;
        const int DETECTORTYPE = 0;
               
        /// <summary>
        /// Both arrays are indexed [row, box]. Only row 0 of the items is written, and the options
        /// hold one row per menu item with one column per box, in file order.
        /// </summary>
        string[,] CDBoxProjectItems;
        string[,] CDBoxProjectOptions;
        /// <summary>
        /// These have the same shape but take the OEM's count as their column count; _LoadChilds
        /// reads ProjectOptions[n - 1, counter].
        /// </summary>
        string[,] ProjectItems;
        string[,] ProjectOptions;
        private string _fileName;
        int channels;
        int cdBoxId;
        private List<CDBoxGroup> cdBoxGroups = new List<CDBoxGroup>();
        private List<Product> productList;
        private List<ParameterDetail> parameterList;
        private List<ProductGroupDetail> productGroupList;
        private List<ParameterTypeOptionDetail> parameterTypeOptionDetailList;
        private HP3000Entities entities=new HP3000Entities();
        private HP2000DBParser hp2000DbParser;
        public CDBoxConfiguration(String fileName, String hdtFile, String nextGenDBFilePath)
        {            
            hp2000DbParser = new HP2000DBParser(hdtFile);

            _fileName = fileName;
        // The tables are loaded once, so later lookups are in-memory LINQ over lists; name matches
        // use FirstOrDefault, so a duplicate name resolves to its first row.
        productList = entities.Products.ToList();
        productGroupList = entities.ProductGroupDetails.ToList();
        parameterTypeOptionDetailList = entities.ParameterTypeOptionDetails.ToList();
        parameterList=entities.ParameterDetails.ToList();       
            String line;
            using (TextReader reader = File.OpenText(fileName))
            {
                // ReadLine returns null at end of file, so calling Trim on a missing line throws.
                string temp = reader.ReadLine().Trim(); //File Id
                temp = reader.ReadLine().Trim(); //CDBoxFound
                Int16 CDBoxFound = Convert.ToInt16(temp);
                Int16 CDBoxMenuItems = Convert.ToInt16(reader.ReadLine());
                String[] CDBoxTypeNameList = new String[100];

                CDBoxProjectItems = new String[2, CDBoxFound];
                CDBoxProjectOptions = new String[CDBoxMenuItems, CDBoxFound];
                //Reading CDBox Items
                for (int zz = 0; zz < CDBoxFound; ++zz)
                {
                    // Both lines for a box go into row 0, so the second line is the one kept.
                    CDBoxProjectItems[0, zz] = reader.ReadLine();
                    CDBoxProjectItems[0, zz] = reader.ReadLine();
                }

                //Reading CDBox Options
                for (int zz = 0; zz < CDBoxFound; ++zz)
                {
                    // Options come box by box, one line per menu item; for example, 2 boxes with 3
                    // menu items take 6 lines, and the first three fill column 0.
                    for (Int16 jj = 0; jj < CDBoxMenuItems; ++jj)
                    {
                        CDBoxProjectOptions[jj, zz] = reader.ReadLine();
                        
                    }
                }

                //Not used
                line = reader.ReadLine();//0                
                line = reader.ReadLine();//0
                line = reader.ReadLine();//Not Used
                channels = Convert.ToInt16(reader.ReadLine());//Qty of channels
                line = reader.ReadLine();//Not Used
                line = reader.ReadLine();//Not Used


                 cdBoxId = -1;


                // line holds the last line read above, the sixth after the option block.
                // Convert.ToInt16 turns a null (absent) line into 0, which takes the first branch.
                Int16 OEM_ID = Convert.ToInt16(line); 
                if (OEM_ID == 0)
                {
                    OEM_ID =10;
                    // If no product has this exact name, cdBoxId stays -1 and _generateConfig
                    // throws "Product Not Found".
                    cdBoxId = _GetProductId("CDW 6 Channels");
                }
                else if(OEM_ID==10)
                {
                    cdBoxId = _GetProductId("CDW 6 Channels");
                }
                else if (OEM_ID == 13)
                {
                    cdBoxId = _GetProductId("HW CDbox 8 Channels");
                }
                else if (OEM_ID == 14)
                {
                    cdBoxId = _GetProductId("HW CDbox 4 Channels");
                }
                else
                {
                    throw new Exception("Invalid CDBOX Id, while parsing the .MLS file");
                }

                // For example, file id 13 becomes row 12, 14 becomes 13 and 0 (already turned into
                // 10) becomes 9. So the OEM_ID == 13 test below matches file id 14, the "HW CDbox
                // 4 Channels" case.
                OEM_ID -= 1; //Minus 1 to fit in HP2000DBParser OEM Array
                // Column 1 of the OEM row sets how many groups are built. The loop reads
                // CDBoxProjectItems[0, cc] for each one, so the file must list at least that many
                // boxes or an IndexOutOfRangeException follows.
                Int16 menuItemCount = Convert.ToInt16(hp2000DbParser.OEM[OEM_ID, 1]);
                ProjectOptions = new String[CDBoxMenuItems, menuItemCount];
                Int16 menuIndexCount = Convert.ToInt16(hp2000DbParser.OEM[OEM_ID, 1]);
                ProjectItems = new String[2, menuIndexCount];
                for (int cc = 0; cc < menuIndexCount; ++cc)
                {
                    string item = CDBoxProjectItems[0, cc].Trim();
                    if (OEM_ID == 13)
                    {   //For HW CDBox to CDW 6  
                        // For example, item "74" becomes "121", so the group name is read from row
                        // 120 of the parser tables.
                        if (item == "72")
                        {
                        item = "119";
                        }
                        else if (item == "73")
                        {
                        item = "120";
                        }
                        else if (item == "74")
                        {
                        item = "121";
                        }
                        else if (item == "75")
                        {
                        item = "122";
                        }
                        else if (item == "76")
                        {
                        item = "123";
                        }
                        else if (item == "77")
                        {
                        item = "124";
                        }

                    }
                // Each slot gets the file's own item, after the mapping above, so the group and
                // its options come from the same file column whatever the order of the items. The
                // loop below copies the file's options into that column and keeps the file's item.
                int i = Convert.ToInt32(item);
                       
                        ProjectItems[0, cc] = i.ToString();
                        for (int jj = 0; jj < menuItemCount; ++jj)
                        {
                            if (ProjectItems[0,jj]== item)
                            {
                                for (int zz = 0; zz < CDBoxMenuItems; ++zz)
                                {
                                    ProjectOptions[zz, jj] = CDBoxProjectOptions[zz, cc];
                                }
                                // For example, file text "74" maps to "121": column cc briefly
                                // holds "121", matches, and ends as "74" again. _LoadChilds below
                                // therefore reads the menus of item 74, while the name comes from
                                // row 120.
                                ProjectItems[0, jj] = CDBoxProjectItems[0, cc];
                            }
                        }
                        CDBoxGroup cdBoxGroup = new CDBoxGroup();
                        cdBoxGroup.Name = hp2000DbParser.ProdAlias[i - 1, 0];
                        // Nothing writes into CDBoxTypeNameList, so this test holds for every cc
                        // below 100 and the name always comes from Products; a cc of 100 or more
                        // throws.
                        if (String.IsNullOrEmpty(CDBoxTypeNameList[cc]))
                        {
                            cdBoxGroup.Name = hp2000DbParser.Products[i - 1, 0];                      
                        }
                        // A match needs both the product id and the exact group name. Without one,
                        // the group keeps ids of 0 and is still added, so the .cfg gets group id
                        // 0.
                        ProductGroupDetail groupDetail = _getProductGrouId(cdBoxId, cdBoxGroup.Name);
                        if (groupDetail!=null)
                     {
                         cdBoxGroup.GroupId = groupDetail.GroupId.Value;
                         cdBoxGroup.ProductId = groupDetail.ProductId.Value;
                         cdBoxGroup.ProductGroupId=groupDetail.Id;
                     }
                        _LoadChilds(cc, ProjectItems[0, cc], cdBoxGroup);
                        cdBoxGroups.Add(cdBoxGroup);
                 }

            }
            // The ".mls" search ignores case. If the name lacks it, LastIndexOf returns -1 and
            // Substring throws.
            String savePath = fileName.Substring(0, fileName.LastIndexOf(".mls", StringComparison.OrdinalIgnoreCase));
          
            // _generateConfig must run first, because _generateMLSFile opens the .cfg file it
            // writes.
            _generateConfig(savePath);
            _generateMLSFile(savePath, nextGenDBFilePath);

        }

        private BinaryReader nextGenDBBinaryReader = null;
        private BHeader bHeader = new BHeader();
        /// <summary>
        /// Reads the .cfg back in the order _generateConfig wrote it and resolves each entry
        /// through the binary database to fill ParamList. It then writes the text file from
        /// ParamList and the parser's menu tables.
        /// </summary>
        private void _generateMLSFile(String savePath, String nextGenDBFilePath)
        {
            //Generating MLS File
            string cfgFilePath = savePath + ".cfg";


         // The reader is kept in a field because the Extraction helpers read through it; it is
         // opened here, so those helpers work only after this line.
         nextGenDBBinaryReader = new BinaryReader(File.Open(nextGenDBFilePath, FileMode.Open, FileAccess.Read, FileShare.Read));
            UInt16 upgrade = 0;
            List<GroupDetail> groups=new List<GroupDetail>();
            using (BinaryReader bw = new BinaryReader(File.Open(cfgFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                // This reads _generateConfig's first Int16, the constant 1, so the OEM looked up
                // below is the one with id 1. prodId1 and prodId2 are the ProdId and Frills bytes.
                UInt16 dtSetId = bw.ReadUInt16();
                byte prodId1 = bw.ReadByte();
                 byte prodId2 = bw.ReadByte();
                UInt16 datSetQty = bw.ReadUInt16();

                //***********************************
                //READING UPGRADE VALUES
                //***********************************
                upgrade = bw.ReadUInt16();
                // upgrade is the group count written by _generateConfig. The header is read from
                // the start of the newly opened stream and must come before _getOEM, which uses
                // its OEM count and first address.
                bHeader.Read(nextGenDBBinaryReader);
                BOEM boem = _getOEM(dtSetId);
                // If no product matches both bytes, this returns null and the Seek below throws a
                // NullReferenceException.
                BOEMProduct boemProduct= _getBOEMProduct(boem, prodId1, prodId2);
                nextGenDBBinaryReader.BaseStream.Seek(boemProduct.ProductAddress, SeekOrigin.Begin);
                BProduct bProduct = new BProduct();
                bProduct.Read(nextGenDBBinaryReader);
                _productName = ReadString(bProduct.NameAddress);
                for (int i = 0; i < upgrade; i++)
                {
                    UInt16 groupId = bw.ReadUInt16();
                    // A group id absent from the product's group list gives null, and the next
                    // Seek throws.
                    BOEMProductGroup bOEMProductGroup = _getBOEMProductGroup(groupId, boemProduct);
                    GroupDetail groupDetail=new GroupDetail();
                    BGroup bGroup=new BGroup();
                    nextGenDBBinaryReader.BaseStream.Seek(bOEMProductGroup.GroupAddress, SeekOrigin.Begin);
                    bGroup.Read(nextGenDBBinaryReader);
                    String name = ReadString(bGroup.HeaderAddress);
                    groupDetail.BGroup = bGroup;
                    groupDetail.Name = name;
                    groups.Add(groupDetail);
                    UInt16 parameterCount = bw.ReadUInt16();
                    for (int j = 0; j < parameterCount; j++)
                    {
                        UInt16 parameterId = bw.ReadUInt16();
                        BOEMProductGroupParameter bOEMProductGroupParameter = _getBOEMProductGroupParameter(parameterId, bOEMProductGroup);
                        // When the parameter is absent from the group, its option id is still read
                        // and discarded, so the .cfg stays aligned on the next id pair.
                        if (bOEMProductGroupParameter != null)
                        {
                            nextGenDBBinaryReader.BaseStream.Seek(bOEMProductGroupParameter.ParameterAddress, SeekOrigin.Begin);
                            BParameter bParameter = new BParameter();
                            bParameter.Read(nextGenDBBinaryReader);
                            // The heading goes through one pointer indirection, while the name is
                            // read directly at its address.
                            string description = ReadHeader(bParameter.HeadingAddress);
                            string paramName = ReadString(bParameter.NameAddress);
                            UInt16 optionId = bw.ReadUInt16();
                            nextGenDBBinaryReader.BaseStream.Seek(bParameter.TypeAddress, SeekOrigin.Begin);

                            BParameterType bParameterType=new BParameterType();
                            bParameterType.Read(nextGenDBBinaryReader);
                            // Returns "" when the id is not among the type's options or when any
                            // read throws.
                            string optionValue = _getOptionValue(bParameterType,optionId);

                            ParamList.Add(new Param()
                            {
                                Id = bParameter.Id, GroupId = bGroup.Id, Name = paramName,
                                Description = description, GroupName = name,OptionValue =optionValue
                            });
                        }
                        else
                        {
                            //This is for Secret Parameter
                            UInt16 optId = bw.ReadUInt16();
                        }
                    }
                }
            }
            //***********************************
            //FIND ACTUAL GROUP INDEX FROM DB
            //***********************************    
            List<GroupDetail> dbGroups = _dbEntities.GroupDetails.Where(g => g.GroupTypeId < 6).ToList();

            using (TextWriter tw = File.CreateText(savePath + "_Generated.mls"))
            {
                // The output is a header line, the group count and the menu count, then one index
                // per group (each after an empty line), then option lines group by group.
                tw.WriteLine("38DD");
                tw.WriteLine(" " + upgrade.ToString());
                tw.WriteLine(" " + hp2000DbParser.QtyMenuItems.ToString());

                Boolean isFirstItem = true;
                for (int i = 0; i < upgrade; i++)
                {
                    string tempGroupName= dbGroups.Where(g => g.Id==groups[i].BGroup.Id).FirstOrDefault().Name;
                    int groupIndex = _getGroupIndex(tempGroupName);
                    // _getGroupIndex is 0-based and the file is 1-based, so row 0 is written as 1.
                    groupIndex += 1;
                    groups[i].HP2000GroupIndex = groupIndex;

                        tw.WriteLine("");
                    tw.WriteLine(" " + groupIndex.ToString());
                }

                for (int i = 0; i < upgrade; i++)
                {
                    // Parameters are selected by the database group id recorded above.
                    List<Param> tempParamList=ParamList.Where(gp => gp.GroupId==groups[i].BGroup.Id).ToList();

                    // The flag below skips menu index 0 of every group, as the file read above
                    // has no option row for menu 0.
                    isFirstItem = true;
                    for (int j = 0; j < hp2000DbParser.QtyMenuItems; j++)
                    {
                        if (!isFirstItem)
                        {
                            // Parameters are matched to menus by name against the menu
                            // description, not by id.
                            var temp = tempParamList.Where(p => p.Name == hp2000DbParser.MenuDescription[j]).FirstOrDefault();
                            if (temp != null)
                            {
                                // A type-35 value "5" with description D writes " 5D". Other types
                                // write the 1-based option position, or -1 if the text matches no
                                // option; a menu with no parameter writes " 1".
                                int OnMenuType = Convert.ToInt16(hp2000DbParser.MenuLine[j, MENUTYPE]);
                                if (OnMenuType == 35)
                                    tw.WriteLine(" " + temp.OptionValue + hp2000DbParser.MenuDescription[j]);
                                else
                                tw.WriteLine(" " + _GetOptionIndex(OnMenuType, temp.OptionValue) + hp2000DbParser.MenuDescription[j]);
                            }
                            else
                            {
                                tw.WriteLine(" 1" + hp2000DbParser.MenuDescription[j]);
                            }
                        }
                        isFirstItem = false;
                    }
                }
            }
        }


        /// <summary>
        /// Scans column 0 of Products by exact name. The first match wins, and a name that is not
        /// found throws.
        /// </summary>
        private Int16 _getGroupIndex(string groupName)
        {
            for (int i = 0; i < hp2000DbParser.Products.GetLength(0); i++)
            {
                if (hp2000DbParser.Products[i, 0] == groupName)
                    return (Int16)i;
            }
            throw new Exception("Group Name not found while generating .mls file");
        }
        /// <summary>
        /// Layout, little-endian as BinaryWriter writes it: Int16 1, byte ProdId, byte Frills,
        /// Int16 3, Int16 group count, then per group an Int16 group id, an Int16 parameter count
        /// and (parameter id, option id) Int16 pairs, then the checksum. Convert throws
        /// OverflowException for Int16 values above 32767 and for bytes above 255.
        /// </summary>
        private void _generateConfig(String path)
        {           
            Product product = productList.Where(p => p.Id == cdBoxId).FirstOrDefault();

            using (BinaryWriter bw = new BinaryWriter(File.Open(path + ".cfg", FileMode.Create)))
            {
                bw.Write(Convert.ToInt16(1));
                
                    if (product != null)
                    {
                        bw.Write(Convert.ToByte(product.ProdId));
                        bw.Write(Convert.ToByte(product.Frills));
                    }
                    else {
                        throw new Exception("Product Not Found");
                    }

                    bw.Write(Convert.ToInt16(3));
                
               
                bw.Write(Convert.ToInt16(cdBoxGroups.Count));
                for (int i = 0; i < cdBoxGroups.Count; i++)
                {
                    bw.Write(Convert.ToInt16(cdBoxGroups[i].GroupId));
                    bw.Write(Convert.ToInt16(cdBoxGroups[i].CdBoxParameters.Count));
                    for (int j = 0; j < cdBoxGroups[i].CdBoxParameters.Count; j++)
                    {
                        bw.Write(Convert.ToInt16(cdBoxGroups[i].CdBoxParameters[j].ParameterId));
                        bw.Write(Convert.ToInt16(cdBoxGroups[i].CdBoxParameters[j].NewOptionId));
                    }
                }

                // The checksum comes after every field is written; _generateMLSFile reads only up
                // to the last pair.
                bw.Write(Checksum.GetChecksum(bw.BaseStream));
            }
        }

        /// <summary>
        /// For the item id, ProdMenuItems gives the menu count and ProdMenus the menu indexes;
        /// counter picks the box column of ProjectOptions.
        /// </summary>
        protected void _LoadChilds(int counter, String id, CDBoxGroup cdBoxGroup)
        {            
            Int16 totalParameters = (Int16)hp2000DbParser.ProdMenuItems[Convert.ToInt16(id)];
            for (Int16 i = 0; i < totalParameters; ++i)
            {
                CDBoxParameter cdBoxParameter = new CDBoxParameter() { };
                Int16 n = (Int16)hp2000DbParser.ProdMenus[Convert.ToInt16(id), i];
                string menuName = hp2000DbParser.MenuDescription[n];
                // Secret_Parameters entries, and menus with no ParameterDetail of the same name,
                // are left out, so a group can have fewer parameters than menus.
                if (menuName != "Secret_Parameters")
                {
                    ParameterDetail parameterDetail = parameterList.Where(pds => pds.Name == menuName).FirstOrDefault();
                    if (parameterDetail != null)
                    {
                        cdBoxParameter.ParameterId = parameterDetail.Id;
                        Int16 oldParameterType = Convert.ToInt16(hp2000DbParser.MenuLine[n, MENUTYPE]);
                        // Menu types are 1-based, so type t names row t - 1.
                        cdBoxParameter.OldParameterTypeName = hp2000DbParser.MenuTypeName[oldParameterType - 1];

                        // Menu n's option sits in row n - 1. Convert.ToInt16 turns a null cell
                        // into 0.
                        Int16 oldOptionId = Convert.ToInt16(ProjectOptions[n - 1, counter]);
                        cdBoxParameter.OldOptionName = _GetOptionString(oldParameterType, oldOptionId);

                        // Old type and option names are matched as text. Without a match, the
                        // parameter is still added with option id 0.
                        ParameterTypeOptionDetail parameterTypeOptionDetail = parameterTypeOptionDetailList.Where(p => p.ParameterTypeName == cdBoxParameter.OldParameterTypeName && p.TypeOptionName == cdBoxParameter.OldOptionName).FirstOrDefault();
                        if (parameterTypeOptionDetail != null)
                        {
                            cdBoxParameter.NewOptionId = parameterTypeOptionDetail.TypeOptionId;
                            cdBoxParameter.NewParameterType = parameterTypeOptionDetail.ParameterTypeId;
                        }
                        cdBoxGroup.CdBoxParameters.Add(cdBoxParameter);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds each option's text from its string segments and compares ordinally. Returns the
        /// 1-based position of the first match, or -1 for type 35 or when nothing matches.
        /// </summary>
        private int _GetOptionIndex(int OnMenuType,string optionName)
        {
            if (OnMenuType != 35)
            {
                for (int j = 0; j < hp2000DbParser.QtyMenuOptions[OnMenuType - 1]; j++)
                {
                    StringBuilder tempString = new StringBuilder();
                    // Cell [type, option, 0, 0] holds the segment count, and cells 1 through that
                    // count hold StrSegment indexes.
                    for (int i = 1; (i <= hp2000DbParser.MenuOptionSegments[OnMenuType - 1, j, 0, 0]);i++ )
                    {
                        int segment = hp2000DbParser.MenuOptionSegments[OnMenuType - 1, j, 0, i];
                        tempString.Append(hp2000DbParser.StrSegment[segment]);
                    }

                    if (optionName.Equals(tempString.ToString()))
                    {
                        return j + 1;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Given a 1-based option number, builds its text the way _GetOptionIndex does. Type 35
        /// options are plain numbers returned as text, so 7 gives "7"; an option number of 0
        /// indexes -1 and throws.
        /// </summary>
        private String _GetOptionString(int OnMenuType, int menuOption)
        {
            String optionName = String.Empty;
            if (OnMenuType != 35)
            {
                int loopFinal = hp2000DbParser.MenuOptionSegments[OnMenuType - 1, menuOption - 1, 0, 0];
                    for (int i = 1; i <= loopFinal;++i )
                    {
                        int segment = hp2000DbParser.MenuOptionSegments[OnMenuType - 1, menuOption - 1, 0, i];
                        optionName += hp2000DbParser.StrSegment[segment];
                    }
            }
            else
            {
                optionName = menuOption.ToString();
            }
            return optionName;
        }


        /// <summary>
        /// Returns the first product-group row with this product id and exact name, or null.
        /// </summary>
        private ProductGroupDetail _getProductGrouId(Int32 cdBoxId,String name)
        {
            ProductGroupDetail groupDetail = productGroupList.Where(p => p.ProductId == cdBoxId && p.Name == name).FirstOrDefault();
            return groupDetail;
        }
        /// <summary>
        /// Returns the first product with this exact name, or -1 when there is none.
        /// </summary>
        private Int32 _GetProductId(String name)
        {
            Int32 id = -1;
            Product product = productList.Where(p => p.Name == name).FirstOrDefault();
            if (product != null)
            {
                id = product.Id;
            }
            return id;
        }
        #endregion
        #region Extraction
        /// <summary>
        /// Options are reached through a table of 4-byte addresses starting at FirstOptionAddress;
        /// entry i sits at FirstOptionAddress + 4 * i, so entry 3 is at +12.
        /// </summary>
        private string _getOptionValue(BParameterType parameterType,ushort optionId)
        {
            try
            {
                for (int i = 0; i < parameterType.OptionCount; i++)
                {
                    BTypeOption typeOption = new BTypeOption();
                    nextGenDBBinaryReader.BaseStream.Seek((int)(parameterType.FirstOptionAddress + (i*4)), SeekOrigin.Begin);
                    UInt32 optionAddress=nextGenDBBinaryReader.ReadUInt32();
                    nextGenDBBinaryReader.BaseStream.Seek(optionAddress, SeekOrigin.Begin);
                    typeOption.Read(nextGenDBBinaryReader);
                    if (typeOption.Id == optionId)
                        return _GetLocalizedString(typeOption.NameAddress);
                }
            }
            catch (Exception exception)
            {
            }
            return "";
        }



        string _productName;
        /// <summary>
        /// The word at this address is itself an address, and the string is read from there.
        /// </summary>
        private String _GetLocalizedString(UInt32 address)
        {

            nextGenDBBinaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            UInt32 stringAddress = nextGenDBBinaryReader.ReadUInt32();
            return  ReadString(stringAddress);
        }
        /// <summary>
        /// Reads single bytes up to the first zero byte, then decodes all collected bytes together
        /// as UTF-8, so multi-byte characters stay whole.
        /// </summary>
        private String ReadString(UInt32 address)
        {
            nextGenDBBinaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> ssBytes = new List<byte>();
            byte[] b=new byte[1];
            do
            {
                nextGenDBBinaryReader.BaseStream.Read(b, 0, 1);
                if (Encoding.UTF8.GetString(b).Equals("\0"))
                {
                    break;
                }
                ssBytes.Add(b[0]);
            } while (true);
            return Encoding.UTF8.GetString(ssBytes.ToArray());
        }

        /// <summary>
        /// Works the same way as _GetLocalizedString: one indirection, then a zero-terminated UTF-8
        /// read.
        /// </summary>
        private String ReadHeader(UInt32 address)
        {
            nextGenDBBinaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            address = nextGenDBBinaryReader.ReadUInt32();
            nextGenDBBinaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> ssBytes = new List<byte>();
            byte[] b = new byte[1];
            do
            {
                nextGenDBBinaryReader.BaseStream.Read(b, 0, 1);
                if (Encoding.UTF8.GetString(b).Equals("\0"))
                {
                    break;
                }
                ssBytes.Add(b[0]);
            } while (true);
            return Encoding.UTF8.GetString(ssBytes.ToArray());
        }
        /// <summary>
        /// Records are fixed-size and laid out back to back, so entry i starts at
        /// FirstParameterAddress + i times the type's marshalled size. The one instance is reused
        /// for each read; returns null when no id matches.
        /// </summary>
        private BOEMProductGroupParameter _getBOEMProductGroupParameter(UInt16 parameterId, BOEMProductGroup boemProductGroup)
        {
            BOEMProductGroupParameter oemProductGroupParameter = new BOEMProductGroupParameter();
            for (int i = 0; i < boemProductGroup.ParameterCount; i++)
            {
                nextGenDBBinaryReader.BaseStream.Seek(boemProductGroup.FirstParameterAddress + i * (Marshal.SizeOf(oemProductGroupParameter)), SeekOrigin.Begin);
                oemProductGroupParameter.Read(nextGenDBBinaryReader);
                if (oemProductGroupParameter.ParameterId == parameterId)
                    return oemProductGroupParameter;
            }
            return null;
        }

        /// <summary>
        /// Walks the product's group records with the same stride and returns null when no group id
        /// matches.
        /// </summary>
        private BOEMProductGroup _getBOEMProductGroup(UInt16 PeoductGroupId, BOEMProduct boemProduct)
        {
            BOEMProductGroup oemProductGroup = new BOEMProductGroup();
            for (int i = 0; i < boemProduct.OEMProductGroupCount; i++)
            {
                nextGenDBBinaryReader.BaseStream.Seek(boemProduct.OEMProductGroupAddress + i * (Marshal.SizeOf(oemProductGroup)), SeekOrigin.Begin);
                oemProductGroup.Read(nextGenDBBinaryReader);
                if (oemProductGroup.GroupId == PeoductGroupId)
                    return oemProductGroup;
            }
            return null;
        }
        /// <summary>
        /// Each OEM product record points to a product, and a match needs both the product id and
        /// the Frills byte, as written to the .cfg.
        /// </summary>
        private BOEMProduct _getBOEMProduct(BOEM boem, byte prodId,byte Prodid2)
        {
            BOEMProduct oemProduct = new BOEMProduct();
            BProduct bProduct = new BProduct();
            for (int i = 0; i < boem.OEMProductCount; i++)
            {
                nextGenDBBinaryReader.BaseStream.Seek(boem.FirstOEMProductAddress + i * (Marshal.SizeOf(oemProduct)), SeekOrigin.Begin);
                oemProduct.Read(nextGenDBBinaryReader);
                nextGenDBBinaryReader.BaseStream.Seek(oemProduct.ProductAddress, SeekOrigin.Begin);
                bProduct.Read(nextGenDBBinaryReader);
                if (bProduct.ProductId == prodId && bProduct.Frills == Prodid2)
                    return oemProduct;
            }
            return null;
        }
        /// <summary>
        /// Unlike the other lookups, this never returns null: with no id match it returns the last
        /// record read, or an unread instance when OEMCount is 0.
        /// </summary>
        private BOEM _getOEM(ushort oemId)
        {
            BOEM oem = new BOEM();
            for (int i = 0; i < bHeader.OEMCount; i++)
            {
                nextGenDBBinaryReader.BaseStream.Seek( bHeader.FirstOEMAddress + (i * Marshal.SizeOf(oem)), SeekOrigin.Begin);
                oem.Read(nextGenDBBinaryReader);
                if (oem.Id == oemId) break;
            }
            return oem;
        }
        /// <summary>
        /// The column of MenuLine that holds a menu's type number.
        /// </summary>
        private Int16 MENUTYPE = 5;
        List<Param> ParamList=new List<Param>();
        /// <summary>
        /// Field initializers run before the constructor body, so this context exists by the time
        /// the constructor calls _generateMLSFile.
        /// </summary>
        private HP3000Entities _dbEntities = new HP3000Entities();
        /// <summary>
        /// One resolved parameter from the database, linked to its group by GroupId; OptionValue
        /// holds the option's localized text.
        /// </summary>
        public class Param
        {
            public Int32 GroupId { get; set; }
            public Int32 Id { get; set; }
            public String GroupName { get; set; }
            public String Name { get; set; }
            public String Description { get; set; }
            public String OptionValue { get; set; }
            public Int32 OptionIndex { get; set; }
        }


        #endregion
    }
}
