/*
 * Parses a line-oriented HP2000 database export into fixed-size in-memory arrays and, when given a
 * view model, copies the parsed OEMs, products, CD-box groups, parameters, parameter types and
 * their options into the HP3000 database. Both constructors skip two header lines and then call
 * the _Import...ToMemory readers in one fixed order, because each section's line count depends on
 * counts read by earlier sections; for example, aliases need the OEM count and headings need the
 * language count. The second constructor then checks which tables already hold rows and runs the
 * guarded _Import...ToDB steps in an order where later steps look up, by name, rows that earlier
 * steps inserted. OEM positions listed in cdBoxLocation are stored as CD-box products, and
 * products whose names contain a cdBoxGroupNames entry are stored as groups instead of products.
 */
using System;
using System.Linq;
using System.Text;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System.IO;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using System.Data.SqlClient;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Diagnostics;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// Counts read from the file must fit the array sizes fixed by the constants below; a larger
    /// count makes an array index throw IndexOutOfRangeException partway through the read.
    /// </summary>
    public class HP2000DBParser
    {
        const int MaxProducts = 255;
        const int MaxMenus = 260;
        const int MaxMenuTypes = 90;
        const int MaxMenuOptions = 265;
        /// <summary>
        /// Number of lines each menu item carries after its description, which is also the column
        /// count of MenuLine.
        /// </summary>
        const int TopLevel = 7;
        const int MaxLanguages = 6;
        const int MaxOEMs = 20;

        /// <summary>
        /// The import code indexes Products with literals: column 0 is the name, 1 the product id,
        /// 2 the frills text, 3 the byte count and 4 the English description.
        /// </summary>
        public const int ProdText = 0;
        const int ProdID = 1;
        const int Frills = 2;
        const int ProdBytes = 3;
        const int ProdDescription = 5;

        const int Data_A = 0;
        const int Data_B = 1;

        const int MaxStrSegments = 256;
        /// <summary>
        /// Products rows hold Total + 3 = 5 lines each, and every menu option holds Total = 2 value
        /// lines.
        /// </summary>
        const int Total = 2;

        private string[] _dataTypes = new string[]{"CWORD",
        "CWORD2",
        "ID",
        "FRILLS",
        "TIMERLO",
        "TIMERHI",
        "ZONE1",
        "ZONE2",
        "ZONE3",
        "ZONE4",
        "COMN1",
        " COMN2",
        " COMN3",
        " OFFZONE",
        " LLPTR",
        " RANGE",
        " ENTRYEXIT",
        " CWORD3",
        " EVENT2_1",
        " EVENT3",
        " REGBYTE",
        " CWORD4",
        " TIMER2",
        " VERSION",
        " PCELLO",
        " PCELHI",
        " PCEL2LO",
        " PCEL2HI",
        " BURNIN",
        " ZonesTRX",
        " LuxLO",
        " LuxHI",
        " Channel",
        " Scene1",
        " Scene2",
        " Scene3",
        " Scene4",
        " Scene5",
        " Scene6",
        " SwMap1-8",
        " SwbMode",
        " ControlMode",
        " DetectorMap",
        " MLSaddress",
        " SwMap9-16",
        " Spare46",
        " Spare47",
        " Spare48"};

        /// <summary>
        /// Columns: 0 is the OEM name, 1 its product count stored as text, 2 the version text and 3
        /// the image file name.
        /// </summary>
        public string[,] OEM = new string[MaxOEMs + 5, 4];
        public int noOfOEMs = 0;
        /// <summary>
        /// Holds 1-based indexes into Products; readers subtract 1 before indexing, so a stored 3
        /// means Products row 2.
        /// </summary>
        public int[,] OemProducts = new int[MaxOEMs + 5, MaxProducts];
        int qtyProducts = 0;
        public string[,] Products = new string[MaxProducts, Total + 3];
        /// <summary>
        /// Alias of each product per OEM, indexed [product row, OEM position].
        /// </summary>
        public string[,] ProdAlias = new string[MaxProducts, MaxOEMs + 5];

        private string[,] CDBOx = new string[3, Total + 3];
        private string[,] CDBOXGroups = new string[3, Total + 3];
        int cdBoxCnt = 0;

        /// <summary>
        /// ProdMenuItems[i] gives how many entries of ProdMenus row i are filled; each entry
        /// indexes MenuDescription and MenuLine.
        /// </summary>
        public int[] ProdMenuItems = new int[MaxProducts];
        public int[,] ProdMenus = new int[MaxProducts, MaxMenus];
        public int QtyMenuItems = 0;
        public string[] MenuDescription = new string[MaxMenus];

        /// <summary>
        /// Columns used: 0 and 1 are EE addresses A and B, 2 and 3 offsets A and B, 5 a 1-based
        /// menu type number (0 for none) and 6 a "SecrtPrm" marker.
        /// </summary>
        public string[,] MenuLine = new string[MaxMenus, TopLevel];
        private string[] Language = new string[MaxLanguages];
        private string[,] MenuHeading = new string[MaxMenus, MaxLanguages];
        private int QtyLanguages;

        /// <summary>
        /// Number of options per menu type; bounds the second index of MenuOptions and
        /// MenuOptionSegments.
        /// </summary>
        public int[] QtyMenuOptions = new int[MaxMenuTypes];
        private int QtyMenuTypes;
        /// <summary>
        /// OEM positions 9, 12 and 13 hold CD-box devices; the DB steps store them as products with
        /// groups instead of as OEMs.
        /// </summary>
        public int[] cdBoxLocation = new int[3] { 0 + 9, 0 + 12, 0 + 13 };
        /// <summary>
        /// A product whose name contains one of these words, ignoring case, is stored as a CD-box
        /// group instead of a product.
        /// </summary>
        private string[] cdBoxGroupNames = new string[4] { "Channel", "Switch", "Detector", "Common" };
        public string[,,] MenuOptions = new string[MaxMenuTypes, MaxMenuOptions, Total];
        /// <summary>
        /// Per menu type, option and language: element 0 is a segment count and elements 1 to count
        /// index StrSegment, so the last dimension of 8 allows at most 7 segments.
        /// </summary>
        public int[, , , ] MenuOptionSegments = new int[MaxMenuTypes, MaxMenuOptions, MaxLanguages, 8];
        public string[] StrSegment = new string[MaxStrSegments];
        private string[] StrSegmentGerman = new string[MaxStrSegments];

        /// <summary>
        /// One integer per character code 0–127 and per language column, read from the character
        /// set section.
        /// </summary>
        private int[,] ascii = new int[128, MaxLanguages];

        private string[,] HelpText = new string[MaxMenus, MaxLanguages];

        /// <summary>
        /// Each OEM has exactly 1024 image lines in the file.
        /// </summary>
        private string[,] OemImageData = new string[MaxOEMs + 5, 1024];
        public string[] MenuTypeName = new string[MaxMenuTypes];
        private string[] MiscStr = new string[MaxOEMs];

        /// <summary>
        /// One context is shared by every DB step, so rows saved by an earlier step are visible to
        /// name lookups in later steps.
        /// </summary>
        private HP3000Entities db = new HP3000Entities();
        private MainViewModelBase _mainViewModel = null;

        /// <summary>
        /// Written as CreatedBy on every row this class inserts.
        /// </summary>
        private string _userId = "U000001";
        private LocalizationDataService lds = new LocalizationDataService();

        /// <summary>
        /// Set from the database in the second constructor; a true flag makes the matching DB step,
        /// or the Add calls inside it, skip inserting.
        /// </summary>
        private Boolean _areproductsImported = false;
        private Boolean _areOEMsImported = false;
        private Boolean _areOEMProductImported = false;
        private Boolean _areParametersImported = false;
        private Boolean _areProductParameterImported = false;
        private Boolean _areParameterTypesImported = false;
        private Boolean _areParameterTypeOptionsImported = false;

        /// <summary>
        /// Incremented before each ReadLine to count the lines consumed so far.
        /// </summary>
        private int _lineNumber = 0;
        IMenuService _menuService = new MenuService();

        /// <summary>
        /// Loads the file into memory only; nothing is written to the database.
        /// </summary>
        public HP2000DBParser(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                // Encoding.Default applies unless the file starts with a byte order mark, which
                // then picks the encoding.
                using (StreamReader reader = new StreamReader(fileName, encoding: Encoding.Default, detectEncodingFromByteOrderMarks: true))
                {

                    string str = null;
                    // The first line and the checksum line are read and discarded so that the OEM
                    // count is the next line.
                    _lineNumber++;
                    str = reader.ReadLine();
                    _lineNumber++;
                    str = reader.ReadLine();        // Checksum
                    // These readers must run in this order, since each consumes a section whose
                    // length depends on counts stored by the ones before it.
                    _ImportOEMsToMemory(reader);
                    _ImportProductsToMemory(reader);
                    _ImportProductMenusToMemory(reader);
                    _ImportMenuItemsToMemory(reader);
                    _ImportLanguagesToMemory(reader);
                    _ImportMenuHeddingsToMemory(reader);
                    _ImportCharacterSetToMemory(reader);

                }

            }
            else
            {
                throw new FileNotFoundException("Database file not found at HP2000DBParser constructor. The given file was:"+fileName);
            }
        }

        /// <summary>
        /// Loads the file like the other constructor, without its existence check, and then fills
        /// any empty database tables.
        /// </summary>
        public HP2000DBParser(MainViewModelBase mainViewModel, string fileName)
        {
            _mainViewModel = mainViewModel;
            using (StreamReader reader = new StreamReader(fileName, encoding: Encoding.Default, detectEncodingFromByteOrderMarks: true))
            {
                string str = null;
                _lineNumber++;
                str = reader.ReadLine();
                _lineNumber++;
                str = reader.ReadLine();        // Checksum
                _ImportOEMsToMemory(reader);
                _ImportProductsToMemory(reader);
                _ImportProductMenusToMemory(reader);
                _ImportMenuItemsToMemory(reader);
                _ImportLanguagesToMemory(reader);
                _ImportMenuHeddingsToMemory(reader);
                _ImportCharacterSetToMemory(reader);
                // Each Any() tells whether the table already has rows; a non-empty table makes its
                // import step below skip.
                _areproductsImported = db.Products.Select(p => p).Any();
                _areOEMsImported = db.OEMs.Select(p => p).Any();
                _areParametersImported = db.ParameterDetails.Select(p => p).Any();
                _areOEMProductImported = db.OEMProducts.Select(p => p).Any();
                _areParameterTypesImported = db.ParameterTypes.Select(p => p).Any();
                _areParameterTypeOptionsImported = db.ParameterTypeOptions.Select(p => p).Any();

                // OEMs and products must exist before the OEM-product mapping, parameter types
                // before parameters and options, and parameters before the product-parameter
                // mapping, because those later steps look rows up by name and read .Id.
                if (!_areOEMsImported)
                    _ImportOEMsToDB();
                if (!_areproductsImported)
                    _ImportProductsToDB();
                if (!_areParameterTypesImported)
                    _ImportParameterTypesToDB();
                if (!_areParametersImported)
                    _ImportParametersToDB();
                if (!_areOEMProductImported)
                    _ImportOEMProductMappingToDB();
                if (!_areProductParameterImported)
                    _ImportProductParameterMappingToDB();
                if (!_areParameterTypeOptionsImported)
                    _ImportParameterTypeOptionsToDB();
                // Runs after every import step so that the CD-box products and groups created
                // above exist.
                db.Map_CDBoxProducts_To_TalriVan();
            }
        }

        /// <summary>
        /// Non-CD-box positions become OEM rows; CD-box positions become products in category 4.
        /// </summary>
        private void _ImportOEMsToDB()
        {
            ProductService productService = new ProductService();
            OEMService oemService = new OEMService();
            for (int j = 0; j < noOfOEMs; j++)
            {
                if (!cdBoxLocation.Contains(j))
                {
                    OEM oem = new OEM();
                    // The OEM id is its 1-based position in the file, so the third OEM gets id 3.
                    oem.Id = j + 1;
                    oem.CreatedBy = _userId;
                    oem.Name = OEM[j, 0];
                    oem.VersionText = OEM[j, 2];
                    oem.SplashScreenFileName = OEM[j, 3];
                    var imgdata = new StringBuilder();
                    // Joins all 1024 image lines, each followed by a literal backslash and n
                    // rather than a newline character.
                    for (int jj = 0; jj < 1024; jj++)
                    {
                        imgdata.Append(OemImageData[j, jj]);
                        imgdata.Append("\\n");
                    }
                    oem.ImageData = imgdata.ToString();
                    if (!_areOEMsImported)
                    {
                        oemService.Add(oem, null);
                    }
                }
                else
                {
                    // The CD-box name is stored as an English localization row whose id becomes
                    // the product description id.
                    LocalizationData prodLngData = new LocalizationData()
                    {
                        CreatedBy = _userId,
                        English = OEM[j, 0]
                    };
                    // Stays -1 when products already exist, since no localization row is then
                    // added.
                    int vProdId = -1;
                    if(!_areproductsImported)
                        vProdId = lds.Add(prodLngData);

                    Product product1 = new Product();
                    product1.CreatedBy = _userId;
                    product1.CreatedDate = DateTime.Now;
                    product1.MemoryMapId = 1;
                    product1.Name = OEM[j, 0];
                    // The ProdId comes from the device name, ignoring case: "HW CDbox" gives 8 and
                    // "CD Box Mk2" gives 6; any other name leaves the default ProdId.
                    if (product1.Name.Equals("CD Box Mk2", StringComparison.InvariantCultureIgnoreCase))
                        product1.ProdId = 6;
                    else if (product1.Name.Equals("HW CDbox", StringComparison.InvariantCultureIgnoreCase))
                        product1.ProdId = 8;
                    else if (product1.Name.Equals("HW CDbox 4chan", StringComparison.InvariantCultureIgnoreCase))
                        product1.ProdId = 9;
                    product1.Frills = "0";
                    product1.NoOfBytes = 0;
                    product1.ProductDescriptionLanguageDataId = vProdId;
                    product1.IsActive = true;
                    product1.ProductCategoryId = 4;
                    if (!_areproductsImported)
                        productService.Add(product1);
                }
            }
        }

        /// <summary>
        /// Splits parsed products into ordinary products (category 1) and CD-box groups by name.
        /// </summary>
        private void _ImportProductsToDB()
        {
            ProductService productService = new ProductService();
            GroupService groupService = new GroupService();
            for (int i = 0; i < qtyProducts; i++)
            {
                // True when the name contains Channel, Switch, Detector or Common in any case; for
                // example "CDbox Switch 2" matches Switch.
                bool chkContains = cdBoxGroupNames.Where<string>(g => Products[i, 0].IndexOf(g, StringComparison.InvariantCultureIgnoreCase) > -1).Any();
                if (!chkContains)
                {
                    LocalizationData prodLngData = new LocalizationData()
                    {
                        CreatedBy = _userId,
                        English = Products[i, 4]
                    };
                    int vProdId = -1;
                    if(!_areproductsImported)
                        vProdId = lds.Add(prodLngData);

                    Product product1 = new Product();
                    product1.CreatedBy = _userId;
                    product1.CreatedDate = DateTime.Now;
                    product1.MemoryMapId = 1;
                    product1.Name = Products[i, 0];
                    // Blank id or byte count fields become 0; other non-numeric text makes
                    // Convert.ToInt32 throw FormatException.
                    product1.ProdId = string.IsNullOrWhiteSpace(Products[i, 1]) ? 0 : Convert.ToInt32(Products[i, 1]);
                    product1.Frills = Products[i, 2];
                    product1.NoOfBytes = string.IsNullOrWhiteSpace(Products[i, 3]) ? 0 : Convert.ToInt32(Products[i, 3]);
                    product1.ProductDescriptionLanguageDataId = vProdId;
                    product1.IsActive = true;
                    product1.ProductCategoryId = 1;
                    if (!_areproductsImported)
                        productService.Add(product1);
                }
                else
                {
                    // Group adds are not guarded by _areproductsImported, but this method only
                    // runs when the product table is empty.
                    Group cdBoxGroup = new Group();
                    cdBoxGroup.Name = Products[i, 0];
                    // These IndexOf checks are case-sensitive, unlike chkContains, so a name
                    // matching only in another case keeps the default GroupTypeId.
                    if (Products[i, 0].IndexOf("Channel") > -1)
                    {
                        cdBoxGroup.GroupTypeId = (int)GroupType.Channel;
                    }
                    else if (Products[i, 0].IndexOf("Switch") > -1)
                    {
                        cdBoxGroup.GroupTypeId = (int)GroupType.Switch;
                    }
                    else if (Products[i, 0].IndexOf("Detector") > -1)
                    {
                        cdBoxGroup.GroupTypeId = (int)GroupType.Detector;
                    }
                    else if (Products[i, 0].IndexOf("Common") > -1)
                    {
                        cdBoxGroup.GroupTypeId = (int)GroupType.Common;
                    }
                    // Column 3, the product byte count line, is kept as the group's additional
                    // data.
                    cdBoxGroup.AdditionalData = Products[i, 3];
                    cdBoxGroup.IsActive = true;
                    groupService.Add(cdBoxGroup);
                }
            }
        }

        /// <summary>
        /// Adds one parameter type per menu type name; later steps find these rows again by name.
        /// </summary>
        private void _ImportParameterTypesToDB()
        {
            ParameterTypeService ptService = new ParameterTypeService();
            for (int i = 0; i < QtyMenuTypes; i++)
            {
                ParameterType parameterType = new ParameterType()
                {
                    CreatedBy = _userId,
                    Name = MenuTypeName[i],
                };
                ptService.Add(parameterType, null);
            }
        }

        private void _ImportGroupParameterMappingToDB()
        {
        }

        /// <summary>
        /// Links each product's or CD-box group's menu items to parameters, using the item's
        /// position in the product's menu list as its order.
        /// </summary>
        private void _ImportProductParameterMappingToDB()
        {
            ProductService productService = new ProductService();
            GroupService groupService = new GroupService();

            for (int i = 0; i < qtyProducts; i++)
            {
                string productName = Products[i, 0];
                bool chkContains = cdBoxGroupNames.Where<string>(g => Products[i, 0].IndexOf(g, StringComparison.InvariantCultureIgnoreCase) > -1).Any();
                int groupId = 0;
                // Group id stays 0 when no group has this product name, which is the case for
                // ordinary products.
                var cdBoxGroup = db.Groups.Where(g => g.Name == productName).FirstOrDefault();
                if (cdBoxGroup != null)
                {
                    groupId = cdBoxGroup.Id;
                }
                for (int j = 0; j < ProdMenuItems[i]; j++)
                {

                    // The menu index stored for the product selects the parameter name; parameters
                    // are matched by name, not by index.
                    string parameterName = MenuDescription[ProdMenus[i, j]];
                    int parameterId = -1;
                    var parameter = db.Parameters.Where(p => p.Name == parameterName).FirstOrDefault();
                    if (parameter != null)
                    {
                        parameterId = parameter.Id;
                    }
                    int productId = -1;
                    var product = db.Products.Where(p => p.Name == productName).FirstOrDefault();
                    if (product != null)
                    {
                        productId = product.Id;
                    }
                    // Menu items with no matching parameter, such as items skipped by
                    // _ImportParametersToDB, are not linked.
                    if (parameterId != -1)
                    {
                        if (chkContains)
                        {
                            groupService.AddGroupParameter(parameterId, groupId, j);
                        }
                        else
                        {
                            // productId is -1 when no product with this name was found.
                            db.Add_Update_ProductParameter_temp(productId, parameterId, j);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Builds one parameter row per menu item that has a known menu type, with heading and help
        /// text stored as localization rows.
        /// </summary>
        private void _ImportParametersToDB()
        {
            for (int i = 0; i < QtyMenuItems; i++)
            {
                // Language column 0 is taken as English and column 1 as German; localization rows
                // are added even for items that end up without a parameter.
                LocalizationData paramHeadingLngData = new LocalizationData()
                {
                    CreatedBy = _userId,
                    English = StringManipulation.TitleCase_StripColon(MenuHeading[i, 0]),
                    German = StringManipulation.TitleCase_StripColon(MenuHeading[i, 1])
                };
                int paramHeadingID = -1;
                if (!_areParametersImported)
                    paramHeadingID = lds.Add(paramHeadingLngData);

                LocalizationData paramHelpTextLngData = new LocalizationData()
                {
                    CreatedBy = _userId,
                    English = HelpText[i, 0],
                    German = HelpText[i, 1]
                };
                int paramHelpTextID = -1;
                if (!_areParametersImported)
                    paramHelpTextID = lds.Add(paramHelpTextLngData);

                int vParameterType = -1;
                int vParameterTypeId = -1;
                
                // Type 0 maps to -2 and unparsable text leaves -1; both fail the > 0 check below,
                // so no parameter is created.
                if(int.TryParse(MenuLine[i, 5],out vParameterType))
                {
                    if (vParameterType == 0)
                        vParameterTypeId = -2;
                    else
                    {
                        // The type number is 1-based: a value of "3" selects MenuTypeName[2].
                        var menutype = MenuTypeName[Convert.ToInt32(MenuLine[i, 5]) - 1];
                        // Requires the parameter type rows to exist already; FirstOrDefault()
                        // returning null would make .Id throw NullReferenceException.
                        vParameterTypeId = db.ParameterTypes.Where(mt => mt.Name == menutype).FirstOrDefault().Id;
                    }
                }

                if (vParameterTypeId > 0)
                {
                    var asset = false;
                    var secretData = 0;
                    // Column 6 equal to "SecrtPrm" gives access level 2; anything else gives 1.
                    if (MenuLine[i, 6].Equals("SecrtPrm"))
                        secretData = 2; //AccessibilityLevel.AssetAccessLevel
                    else
                        secretData = 1; //AccessibilityLevel.OEMAccessLevel

                    // Switch, detector and EnOcean items are assets unless the name ends in
                    // "_mode"; "Switch_1_delay" is an asset, "Switch_1_mode" is not.
                    if (MenuDescription[i].IndexOf("Switch_")>-1 || MenuDescription[i].IndexOf("Detector_") > -1 || MenuDescription[i].IndexOf("EnOcean") > -1 )
                    {
                        if (!MenuDescription[i].EndsWith("_mode"))
                            asset = true;
                    }
                    int parameterEEAddress_A = 0;
                    int parameterEEAddress_B = 0;
                    // EE addresses that do not parse stay 0.
                    int.TryParse(MenuLine[i, 0], out parameterEEAddress_A);
                    int.TryParse(MenuLine[i, 1], out parameterEEAddress_B);
                    Parameter parameter = new Parameter()
                    {
                        CreatedBy = _userId,
                        Name = MenuDescription[i],
                        HeadingLocalizationDataId = paramHeadingID,
                        HelpTextLocalizationDataId = paramHelpTextID,
                        MenuId = 1,
                        Offset_A = MenuLine[i, 2],
                        Offset_B = MenuLine[i, 3],
                        AccessibilityLevelId = secretData,
                        EEAddress_A = parameterEEAddress_A,
                        EEAddress_B = parameterEEAddress_B,
                        ParameterTypeId = vParameterTypeId,
                        IsActive = true,
                        CreatedDate = DateTime.Now,
                        IsAsset = asset
                    };
                    // Saves each parameter immediately, so the next step's name lookups see it.
                    db.Parameters.Add(parameter);
                    db.SaveChanges();
                }

            }
        }

        /// <summary>
        /// Links each OEM to its products with alias and order, and each CD-box product to its
        /// groups.
        /// </summary>
        private void _ImportOEMProductMappingToDB()
        {
            ProductService productService = new ProductService();
            for (int j = 0; j < noOfOEMs; j++)
            {
                // Column 1 holds the count written by _ImportOEMsToMemory.
                var chkOEMQty = Convert.ToInt32(OEM[j, 1]);
                string oemName = OEM[j, 0];
                int oemId = -1;
                int prodId = -1;
                // OEM and CD-box rows must already exist by name; a missing row makes .Id throw.
                if (!cdBoxLocation.Contains(j))
                {
                    oemId = db.OEMs.Where(o => o.Name == oemName).FirstOrDefault().Id;
                }
                else
                {
                    prodId = db.Products.Where(o => o.Name == oemName).FirstOrDefault().Id;
                }
                for (int i = 0; i < chkOEMQty; i++)
                {
                    int productId = OemProducts[j, i];
                    if (!cdBoxLocation.Contains(j))
                    {
                        // productId is 1-based, so product 1 reads alias row 0 for OEM column j.
                        string aliasName = ProdAlias[productId - 1, j];
                        string productName = Products[OemProducts[j, i] - 1, 0];
                        int Id = db.Products.Where(p => p.Name == productName).FirstOrDefault().Id;
                        if(!_areOEMProductImported)
                            db.AddUpdateOEMProduct(-1, oemId, Id, aliasName, i, _userId);
                    }
                    else
                    {
                        // Group id falls back to 0 when no group with the product's name exists.
                        int groupId = 0;
                        string productName = Products[OemProducts[j, i] - 1, 0];
                        var group = db.Groups.Where(g => g.Name == productName).FirstOrDefault();
                        if (group != null)
                        {
                            groupId = group.Id;
                        }
                        productService.AddProductGroup(prodId, groupId, i);
                    }
                }
            }

        }

        /// <summary>
        /// Reads the OEM count, then three lines per OEM, then per OEM a product count followed by
        /// that many product indexes.
        /// </summary>
        private void _ImportOEMsToMemory(StreamReader reader)
        {
            int j;

            _lineNumber++;
            noOfOEMs = Convert.ToInt32(reader.ReadLine());
            for (j = 0; j < noOfOEMs; j++)
            {
                _lineNumber++;
                OEM[j, 0] = reader.ReadLine();
                _lineNumber++;
                OEM[j, 2] = reader.ReadLine();  // Version Text
                _lineNumber++;
                OEM[j, 3] = reader.ReadLine();  // Image File Name
            }
            //OEM prod no and Bytes
            for (j = 0; j < noOfOEMs; j++)
            {
                // The count is stored as text in column 1 and reused by the mapping step.
                _lineNumber++;
                int oemCount = Convert.ToInt32(reader.ReadLine());
                OEM[j, 1] = oemCount.ToString();
                for (int i = 0; i < oemCount; i++)
                {

                    _lineNumber++;
                    int prodValue = Convert.ToInt32(reader.ReadLine());
                    OemProducts[j, i] = prodValue;
                }
            }

        }

        /// <summary>
        /// Reads the product count, five lines per product, then the alias lines.
        /// </summary>
        private void _ImportProductsToMemory(StreamReader reader)
        {
            int j;
            _lineNumber++;
            qtyProducts = Convert.ToInt32(reader.ReadLine());
            for (j = 0; j < qtyProducts; j++)
            {
                for (int i = 0; i < (Total + 3); i++)
                {
                    _lineNumber++;
                    Products[j, i] = reader.ReadLine();

                }
                Debug.WriteLine(j.ToString() + ":" + Products[j, 0]);
            }
            //Alias
            for (j = 0; j < qtyProducts; j++)
            {
                // Aliases are product-major: all OEM aliases for product 0, then all for product
                // 1, and so on.
                for (int i = 0; i < noOfOEMs; i++)
                {
                    _lineNumber++;
                    ProdAlias[j, i] = reader.ReadLine();
                }
            }
        }

        /// <summary>
        /// Each product has a menu count line followed by that many menu item indexes.
        /// </summary>
        private void _ImportProductMenusToMemory(StreamReader reader)
        {
            for (int i = 0; i < qtyProducts; i++)
            {
                _lineNumber++;
                string prodCount = reader.ReadLine();
                ProdMenuItems[i] = Convert.ToInt32(prodCount);
                for (int j = 0; j < ProdMenuItems[i]; j++)
                {
                    _lineNumber++;
                    ProdMenus[i, j] = Convert.ToInt32(reader.ReadLine());
                }
            }
        }

        /// <summary>
        /// Reads the menu item count, then per item a description line and seven MenuLine lines.
        /// </summary>
        private void _ImportMenuItemsToMemory(StreamReader reader)
        {
            _lineNumber++;
            QtyMenuItems = Convert.ToInt32(reader.ReadLine());
            for (int i = 0; i < QtyMenuItems; i++)
            {
                _lineNumber++;
                MenuDescription[i] = reader.ReadLine();
                for (int j = 0; j < TopLevel; j++)
                {
                    _lineNumber++;
                    MenuLine[i, j] = reader.ReadLine();
                }
            }
        }

        /// <summary>
        /// Sets QtyLanguages, which sizes the heading, segment and help text loops that follow.
        /// </summary>
        private void _ImportLanguagesToMemory(StreamReader reader)
        {
            _lineNumber++;
            QtyLanguages = Convert.ToInt32(reader.ReadLine());
            for (int j = 0; j < QtyLanguages; j++)
            {
                _lineNumber++;
                Language[j] = reader.ReadLine();
            }
        }

        /// <summary>
        /// Headings are item-major: every language's heading for item 0, then for item 1, and so
        /// on.
        /// </summary>
        private void _ImportMenuHeddingsToMemory(StreamReader reader)
        {
            for (int i = 0; i < QtyMenuItems; i++)
            {
                for (int j = 0; j < QtyLanguages; j++)
                {
                    _lineNumber++;
                    MenuHeading[i, j] = reader.ReadLine();
                }
            }

            // Menu Options
            _lineNumber++;
            // Reads the menu type count and all option counts before any option data.
            QtyMenuTypes = Convert.ToInt32(reader.ReadLine());
            for (int j = 0; j < QtyMenuTypes; j++)
            {
                _lineNumber++;
                QtyMenuOptions[j] = Convert.ToInt32(reader.ReadLine());
            }
            for (int j = 0; j < QtyMenuTypes; j++)
            {
                for (int k = 0; k < QtyMenuOptions[j]; k++)
                {
                    // Each option has two value lines, joined later as "first|second".
                    for (int m = 0; m < Total; m++)
                    {
                        _lineNumber++;
                        MenuOptions[j, k, m] = reader.ReadLine();
                    }
                    // Per language a segment count line comes first, then that many StrSegment
                    // indexes; a count of 2 reads two more lines.
                    for( int n=0; n<QtyLanguages; n++)
                    {
                        _lineNumber++;
                        MenuOptionSegments[j, k, n, 0] = Convert.ToInt32(reader.ReadLine());
                        for( int x =1; x<=MenuOptionSegments[j, k, n, 0];x++)
                        {
                            _lineNumber++;
                            MenuOptionSegments[j, k, n, x] = Convert.ToInt32(reader.ReadLine());
                        }

                    }

                }

            }

            // String Segments
            _lineNumber++;
            // English segments come first, then the same number of German segments.
            int QtyStrSegments = Convert.ToInt32(reader.ReadLine());
            for (int j = 0; j < QtyStrSegments; j++)
            {
                _lineNumber++;
                StrSegment[j] = reader.ReadLine();
            }
            for (int j = 0; j < QtyStrSegments; j++)
            {
                _lineNumber++;
                StrSegmentGerman[j] = reader.ReadLine();
            }
        }

        /// <summary>
        /// Reads 128 × 6 integers, then help text, OEM images, menu type names and miscellaneous
        /// strings.
        /// </summary>
        private void _ImportCharacterSetToMemory(StreamReader reader)
        {
            for (int i = 0; i < 128; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    _lineNumber++;
                    ascii[i, j] = Convert.ToInt32(reader.ReadLine());
                }
            }

            // Read Help Text
            for (int i = 0; i < QtyLanguages; i++)
            {
                // Help text is language-major, the reverse of the heading layout: all items for
                // language 0, then all for language 1.
                for (int j = 0; j < QtyMenuItems; j++)
                {
                    _lineNumber++;
                    HelpText[j, i] = reader.ReadLine();
                }
            }
            // Read Images
            for (int j = 0; j < noOfOEMs; j++)
            {
                // Each OEM contributes exactly 1024 image lines.
                for (int k = 0; k < 1024; k++)
                {
                    _lineNumber++;
                    OemImageData[j, k] = reader.ReadLine();
                }
            }
            // Type names come in the same order as the option counts, so MenuTypeName[j] names
            // menu type j.
            for (int j = 0; j < QtyMenuTypes; j++)
            {
                _lineNumber++;
                MenuTypeName[j] = reader.ReadLine();
            }

            //Misc str
            int size = Convert.ToInt32(reader.ReadLine());

            // The size line and these lines are read without incrementing _lineNumber.
            for (int j = 0; j < size; j++)
            {
                MiscStr[j] = reader.ReadLine();
            }

        }

        /// <summary>
        /// Stores every option of every menu type, with English and German names built from string
        /// segments.
        /// </summary>
        private void _ImportParameterTypeOptionsToDB()
        {
            for (int i = 0; i < QtyMenuTypes; i++)
            {
                string parameterTypeName = MenuTypeName[i];
                int parameterTypeId = db.ParameterTypes.Where(mt => mt.Name == parameterTypeName).FirstOrDefault().Id;
                for (int j = 0; j < QtyMenuOptions[i]; j++)
                {
                    
                    // Value lines "1" and "On" are stored as "1|On".
                    string parameterValue = MenuOptions[i, j, 0] + "|" + MenuOptions[i, j, 1];
                    string parameterName = "";
                    // Language 0 indexes StrSegment; with count 2 and indexes 4 and 9 the name is
                    // StrSegment[4] + StrSegment[9].
                    for (int r = 1; r <= MenuOptionSegments[i, j, 0, 0]; r++)
                    {
                        parameterName += StrSegment[MenuOptionSegments[i, j, 0, r]];
                    }
                    string menuLanguageOptionGerman = "";
                    for (int r = 1; r <= MenuOptionSegments[i, j, 1, 0]; r++)
                    {
                        menuLanguageOptionGerman += StrSegmentGerman[MenuOptionSegments[i, j, 1, r]];
                    }

                    // The option's position j is passed as its order.
                    db.p_Ins_Upd_ParameterTypeOption_For_HP200_Import(-1, parameterTypeId, parameterName, menuLanguageOptionGerman, -1, parameterValue, _userId, j);

                }
            }

        }

        /// <summary>
        /// Legacy group type ids given to CD-box groups (0 = none); CDBoxConfiguration takes ids
        /// below 6 as legacy types. Nested so it hides the GroupType entity only here.
        /// </summary>
        private enum GroupType { Channel = 1, Switch = 2, Detector = 3, Common = 4 }
    }
}
