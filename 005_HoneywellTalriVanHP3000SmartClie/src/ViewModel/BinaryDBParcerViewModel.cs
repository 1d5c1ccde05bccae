/*
 * Opens a binary .dat database the user picks and lets the view drill down through it: OEMs, then
 * an OEM's products, their groups, each group's parameters and each parameter's type options.
 * On_FileDialogCommand reads the header and the OEM records. Setting SelectedOEM then starts a
 * chain in which each selection setter reads the next level's records, stores the list and selects
 * its first entry, which runs the next setter. All reads share one BinaryReader and seek to an
 * absolute address first, so none depends on where an earlier read left the stream. Records at one
 * level are fixed-size and back to back, and strings are zero-terminated, often reached through a
 * 4-byte pointer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Messaging;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Microsoft.Win32;
using System.IO;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.Views;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class BinaryDBParcerViewModel : TabViewModelBase 
    {
        #region Constructor
        /// <summary>
        /// Source of ProductList and ParameterList; both return null while this is null.
        /// </summary>
        HP3000BinaryDBTester dbTester;
        /// <summary>
        /// Passes a null main view model to the base and leaves Header unset.
        /// </summary>
        public BinaryDBParcerViewModel() : base(null)
        {

        }

        /// <summary>
        /// Names the tab and empties its ActionItems, then calls RaiseActionsChanged so the main
        /// view model can pick up the emptied list.
        /// </summary>
        public BinaryDBParcerViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_db parser";
            ActionItems.Clear();
            mainViewModel.RaiseActionsChanged();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Built on first get and cached in _showMenuCommand, so every later get returns the same
        /// instance; the commands below follow the same pattern.
        /// </summary>
        public RelayCommand ShowMenuCommand
        {
	        get { return _showMenuCommand ?? (_showMenuCommand = new RelayCommand(ShowMenu)); }
        }

        /// <summary>
        /// Opens the menu dialog modally over the main window and blocks until it closes; its view
        /// model receives this instance, which exposes Reader, HeaderStructure and the parsed
        /// lists.
        /// </summary>
        void ShowMenu()
        {
            MenuDBParserView window = new MenuDBParserView();
            MenuParserViewModel vm = new MenuParserViewModel(MainViewModel, window, this);
            window.DataContext = vm;
            window.Owner = MainViewModel.Window;
            window.ShowDialog();
        }

        public RelayCommand OEMProductMappingCommand
        {
	        get {
                    return _oemProductMappingCommand ?? (_oemProductMappingCommand = new RelayCommand(OEMProductMapping)); 
                }
        }

        public RelayCommand CheckValidityCommand
        {
            get
            {
                return _checkValidityCommand ?? (_checkValidityCommand = new RelayCommand(CheckValidity)); 
            }
        }
        

        public RelayCommand ProductParameterMappingCommand
        {
            get
            {
                return _productParameterMappingCommand ?? (_productParameterMappingCommand = new RelayCommand(ProductParameterMapping)); 
            }
        }

        public RelayCommand ParameterTypeOptionMappingCommand
        {
            get
            {
                return _parameterTypeOptionMappingCommand ?? (_parameterTypeOptionMappingCommand = new RelayCommand(ParameterTypeOptionMapping)); 
            }
        }

        public RelayCommand ShowProductCommand
        {
            get
            {
                return _showProductCommand ?? (_showProductCommand = new RelayCommand(On_ShowProductCommand));
            }
        }

        public RelayCommand FileDialogCommand {
            get 
            { 
                return  _fileDialogCommand?? (_fileDialogCommand = new RelayCommand(On_FileDialogCommand)); 
            }
        }

        public RelayCommand ImportFileDialogCommand
        {
            get
            {
                return _importFileDialogCommand ?? (_importFileDialogCommand = new RelayCommand(On_ImportFileDialogCommand));
            }
        }

        /// <summary>
        /// Setters here skip equal values so PropertyChanged fires only on a change; lists compare
        /// by reference, so a new list with the same items still notifies.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName == value) return;
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        public string ImportFileName
        {
            get { return _importFileName; }
            set
            {
                if (_importFileName == value) return;
                _importFileName = value;
                RaisePropertyChanged("ImportFileName");
            }
        }

        public List<OEMDetail> OEMList
        {
            get
            {
                return _oemList;
            }
            set
            {
                if (_oemList == value) return;
                _oemList = value;
                RaisePropertyChanged("OEMList");
            }
        }

        public List<ProductFromFile> ProductList
        {
            get
            {
                // Null until a tester has read a file.
                return dbTester != null ? dbTester.ProductList : null;
            }
        }

        public List<OEMProductDetail> OEMProductList
        {
            get { return _OEMProductList; }
            set {
                if (_OEMProductList == value) return;
                _OEMProductList = value;
                RaisePropertyChanged("OEMProductList");                
            }
        }

        public List<ParameterFromFile> ParameterList
        {
            get
            {
                return dbTester != null ? dbTester.ParameterList : null;
            }
        }

        public List<ProductGroupDetail> ProductGroups
        {
            get { return _oemProductGroupList; }
            set
            {
                if (_oemProductGroupList == value) return;
                _oemProductGroupList = value;
                RaisePropertyChanged("ProductGroups");
            } 
        }

        public List<GroupParameterDetail> ProductGroupParameterList
        {
            get { return _productGroupParameterList; }
            set
            {
                if (_productGroupParameterList == value) return;
                _productGroupParameterList = value;
                RaisePropertyChanged("ProductGroupParameterList");
            }
        }

        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return _parameterTypeOptionList; }
            set {
                if (_parameterTypeOptionList == value) return;
                _parameterTypeOptionList = value;
                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }

        #endregion

        #region Properties
        private OEMDetail _selectedOEM;

        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                if (_selectedOEM == value) return;
                _selectedOEM = value;
                // A null OEM only notifies; the product, group, parameter and option lists keep
                // their current contents.
                if (_selectedOEM == null)
                {
                    RaisePropertyChanged("SelectedOEM");
                    return;
                }
                
                List<OEMProductDetail> list = new List<OEMProductDetail>();
                for (int i = 0; i < _selectedOEM.BOEM.OEMProductCount; i++)
                {
                    OEMProductDetail oemProduct = new OEMProductDetail();
                    BOEMProduct bOemProduct = new BOEMProduct();
                    // Product records are contiguous and fixed-size: with FirstOEMProductAddress
                    // 0x400 and a 16-byte record, product 2 is read at 0x400 + 2*16 = 0x420.
                    _binaryReader.BaseStream.Seek(_selectedOEM.BOEM.FirstOEMProductAddress + (i * Marshal.SizeOf(bOemProduct)), SeekOrigin.Begin);
                    oemProduct.BOEMProduct = bOemProduct;
                    bOemProduct.Read(_binaryReader);

                    // The OEM product record holds the address of a product record, which supplies
                    // the description below.
                    _binaryReader.BaseStream.Seek(bOemProduct.ProductAddress, SeekOrigin.Begin);
                    BProduct bProduct = new BProduct();
                    bProduct.Read(_binaryReader);

                    string name = ReadString(bOemProduct.OEMProductNameAddress);
                    // Display name joins the text with two numeric fields, e.g. name "A", ProdId 7
                    // and Frills 1 give "A-7-1".
                    oemProduct.Name = name + "-" + bOemProduct.ProdId + "-" + bOemProduct.Frills;
                    // DescriptionAddress points to a 4-byte pointer to the text, so it goes
                    // through _GetLocalizedString rather than ReadString.
                    oemProduct.ProductDescription = _GetLocalizedString(bProduct.DescriptionAddress);


                    oemProduct.ProductId = bOemProduct.ProductId;
                    oemProduct.OEMId = bOemProduct.OEMId;
                    list.Add(oemProduct);
                }

                OEMProductList = list;
                // Selecting the first product cascades: its setter rebuilds ProductGroups and
                // selects the first group, and so on down to the option list. With no products,
                // the previous SelectedProduct and the lists below it remain.
                if (OEMProductList != null && OEMProductList.Count > 0)
                    SelectedProduct = OEMProductList[0];
                RaisePropertyChanged("SelectedOEM");
            }
        }

        private OEMProductDetail _selectedProduct;
        private BHeader _header = new BHeader();

        public OEMProductDetail SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (_selectedProduct == value) return;
                _selectedProduct = value;

                // A null product skips the rebuild; only the notification fires.
                if (_selectedProduct != null)
                {
                    List<ProductGroupDetail> list = new List<ProductGroupDetail>();
                    for (int i = 0; i < _selectedProduct.BOEMProduct.OEMProductGroupCount; i++)
                    {
                        ProductGroupDetail oemProductGroup = new ProductGroupDetail();
                        BOEMProductGroup bOemProductGroup = new BOEMProductGroup();
                        // Group records use the same contiguous layout, starting at
                        // OEMProductGroupAddress.
                        _binaryReader.BaseStream.Seek(_selectedProduct.BOEMProduct.OEMProductGroupAddress + (i * Marshal.SizeOf(bOemProductGroup)), SeekOrigin.Begin);
                        oemProductGroup.BoemProductGroup = bOemProductGroup;
                        bOemProductGroup.Read(_binaryReader);

                        _binaryReader.BaseStream.Seek(bOemProductGroup.GroupAddress, SeekOrigin.Begin);
                        BGroup bGroup = new BGroup();
                        bGroup.Read(_binaryReader);

                        // The group name is read straight from HeaderAddress, with no pointer
                        // step.
                        oemProductGroup.Name = ReadString(bGroup.HeaderAddress);
                        
                        oemProductGroup.Id = bOemProductGroup.Id;
                        list.Add(oemProductGroup);

                    }

                    ProductGroups = list;
                    // Continues the cascade into SelectedProductGroup, which rebuilds the
                    // parameter list.
                    if (ProductGroups != null && ProductGroups.Count > 0)
                        SelectedProductGroup = ProductGroups[0];
                }
                RaisePropertyChanged("SelectedProduct");
            }
        }
        private ProductGroupDetail _selectedProductGroup;

        public ProductGroupDetail SelectedProductGroup
        {
            get { return _selectedProductGroup; }
            set
            {
                if (_selectedProductGroup == value) return;
                _selectedProductGroup = value;
                if (_selectedProductGroup != null)
                {
                    List<GroupParameterDetail> list = new List<GroupParameterDetail>();
                    for (int i = 0; i < _selectedProductGroup.BoemProductGroup.ParameterCount; i++)
                    {
                        GroupParameterDetail groupParameter = new GroupParameterDetail();
                        BOEMProductGroupParameter bOemProductGroupParameter = new BOEMProductGroupParameter();
                        // Group-parameter records are contiguous from FirstParameterAddress, one
                        // record size apart.
                        _binaryReader.BaseStream.Seek(_selectedProductGroup.BoemProductGroup.FirstParameterAddress + (i * Marshal.SizeOf(bOemProductGroupParameter)), SeekOrigin.Begin);
                        groupParameter.BoemProductGroupParameter = bOemProductGroupParameter;
                        bOemProductGroupParameter.Read(_binaryReader);

                        _binaryReader.BaseStream.Seek(bOemProductGroupParameter.ParameterAddress, SeekOrigin.Begin);
                        BParameter bParameter = new BParameter();
                        bParameter.Read(_binaryReader);

                        // Heading text followed by eight record fields joined with "-", e.g.
                        // heading "T" with fields 1,2,255,0,1,2,3,0 gives "T-1-2-255-0-1-2-3-0".
                        groupParameter.ParameterName = ReadHeader(bParameter.HeadingAddress) + "-" + bOemProductGroupParameter.Offset_A
                            + "-" + bOemProductGroupParameter.Offset_B + "-" + bOemProductGroupParameter.Mask_A
                            + "-" + bOemProductGroupParameter.Mask_B + "-" + bOemProductGroupParameter.MemoryBank
                            + "-" + bOemProductGroupParameter.Length + "-" + bOemProductGroupParameter.AccessibilityLevel
                            + "-" + bOemProductGroupParameter.DefaultValueIndex;
                        groupParameter.Id = bOemProductGroupParameter.Id;
                        // Both flags come from DefaultValueIndex, so a zero index clears both and
                        // marks the group as having errors; the flag is only ever set here, never
                        // cleared.
                        groupParameter.IsDefaultValueAvailable = bOemProductGroupParameter.DefaultValueIndex != 0;
                        groupParameter.IsOffsetAvailable = bOemProductGroupParameter.DefaultValueIndex != 0;
                        groupParameter.HelpText = ReadHeader(bParameter.HelpAddress);
                        if (!groupParameter.IsDefaultValueAvailable || !groupParameter.IsOffsetAvailable)
                        {
                            // _selectedProductGroup already holds the new group, so the flag lands
                            // on the group being built.
                            SelectedProductGroup.HasProductGroupErrors = true;
                        }
                        list.Add(groupParameter);
                    }

                    ProductGroupParameterList = list;
                    if (ProductGroupParameterList != null && ProductGroupParameterList.Count > 0)
                        SelectedProductGroupParameter = ProductGroupParameterList[0];
                }
                RaisePropertyChanged("SelectedProductGroup");
            }
        }

        /// <summary>
        /// The address points to a 4-byte address, and that one points to the zero-terminated text;
        /// the end of the file also ends it.
        /// Unlike ReadString, each byte becomes one char directly, with no UTF-8 decoding.
        /// </summary>
        string ReadHeader(uint address)
        {
            _binaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            // BinaryReader reads the 4 bytes little-endian; the result is the address of the text
            // itself.
            address = _binaryReader.ReadUInt32();

            _binaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> nameBytes = new List<byte>();
            StringBuilder stringBytes = new StringBuilder();
            byte[] singleByte = new byte[1];
            //read string
            while (true)
            {
                // Read returning 0 means end of stream, which ends the text just like a zero byte.
                if (_binaryReader.BaseStream.Read(singleByte, 0, 1) == 0)
                {
                    break;
                }
                // Each byte maps to the char with the same code, e.g. 0xE9 becomes U+00E9, so
                // multi-byte UTF-8 text comes out as separate chars.
                char header = (char)singleByte[0];
                if (header.ToString() == "\0")
                {
                    break;
                }
                else
                    stringBytes.Append(header);
                
            }
            return stringBytes.ToString();
        }

        private GroupParameterDetail _selectedProductGroupParameter;

        public GroupParameterDetail SelectedProductGroupParameter
        {
	        get { return _selectedProductGroupParameter; }
	        set {
                if (_selectedProductGroupParameter == value) return;
                _selectedProductGroupParameter = value;
                
                // A null parameter leaves ParameterTypeOptionList as it was.
                if (_selectedProductGroupParameter != null)
                {
                    List<ParameterTypeOptionDetail> list = new List<ParameterTypeOptionDetail>();
                    // The parameter record is read again from its address, because
                    // GroupParameterDetail keeps only the group-parameter record.
                    _binaryReader.BaseStream.Seek(_selectedProductGroupParameter.BoemProductGroupParameter.ParameterAddress, SeekOrigin.Begin);
                    BParameter bParameter = new BParameter();
                    bParameter.Read(_binaryReader);

                    _binaryReader.BaseStream.Seek(bParameter.TypeAddress, SeekOrigin.Begin);
                    BParameterType bParameterType = new BParameterType();
                    bParameterType.Read(_binaryReader);

                    for (int z = 0; z < bParameterType.OptionCount; z++)
                    {
                        ParameterTypeOptionDetail parameterTypeOption = new ParameterTypeOptionDetail();
                        BTypeOption bTypeOption = new BTypeOption();
                        // Options are reached through a table of 4-byte pointers, so option z's
                        // pointer sits at FirstOptionAddress + 4*z, e.g. z = 3 reads at offset 12.
                        _binaryReader.BaseStream.Seek(bParameterType.FirstOptionAddress + (z * 4), SeekOrigin.Begin);
                        uint bTypeOptionAddresss = _binaryReader.ReadUInt32();
                        _binaryReader.BaseStream.Seek(bTypeOptionAddresss, SeekOrigin.Begin);
                        
                        parameterTypeOption.BTypeOption = bTypeOption;
                        bTypeOption.Read(_binaryReader);

                        // Localized option text joined with three numeric fields using " - ".
                        parameterTypeOption.TypeOptionName = _GetLocalizedString(bTypeOption.NameAddress) + " - " + bTypeOption.Value + " - " + bTypeOption.DataA + " - " + bTypeOption.DataB;
                        parameterTypeOption.Id = bTypeOption.Id;
                        list.Add(parameterTypeOption);
                    }

                    // No option is selected automatically; this is the last step of the cascade.
                    ParameterTypeOptionList = list;
                }
                RaisePropertyChanged("SelectedProductGroupParameter");
            }
        }
        #endregion

        /// <summary>
        /// Filled in place when a file opens, so the same instance is returned before and after;
        /// until then it holds default values.
        /// </summary>
        public BHeader HeaderStructure
        {
            get {
                return _header;
            }
        }

        /// <summary>
        /// Null until the first file opens. Every read in this class seeks first, so a caller
        /// moving this reader's position does not affect later reads here.
        /// </summary>
        public BinaryReader Reader
        {
            get {
                return _binaryReader;
            }
        }
        #region Private Methods
        private void CheckValidity()
        {
            if (!string.IsNullOrEmpty(FileName))
            {
            }

        }

        private void On_FileDialogCommand()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".dat"; // Default file extension
            dlg.Filter = "Data Files (*.dat)|*.dat"; 


            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result.Value == true)
            {
                // FileName changes before the file opens, so if opening throws, it already shows
                // the new path and the previous reader is already closed.
                FileName = dlg.FileName;
                // Closing the BinaryReader also closes its FileStream, releasing the previous
                // file.
                if (_binaryReader != null)
                    _binaryReader.Close();
                _dbFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                _binaryReader = new BinaryReader(_dbFileStream);
                // A fresh stream starts at position 0, so the header is read from the start of the
                // file.
                _header.Read(_binaryReader);

                // Assigns the field, not OEMList, so no setter notification fires; the explicit
                // RaisePropertyChanged below covers it.
                _oemList = new List<OEMDetail>();
                for (int i = 0; i < _header.OEMCount; i++)
                {
                    OEMDetail oem = new OEMDetail();
                    BOEM bOem = new BOEM();
                    // OEM records are contiguous from FirstOEMAddress, one record size apart.
                    _binaryReader.BaseStream.Seek(_header.FirstOEMAddress + (i * Marshal.SizeOf(bOem)), SeekOrigin.Begin);
                    oem.BOEM = bOem;
                    bOem.Read(_binaryReader);
                    oem.Name = ReadString(bOem.NameAddress);
                    oem.GenericCode = ReadString(bOem.GenericCodeAddress);
                    oem.Id = bOem.Id;
                    _oemList.Add(oem);
                }
                // Selecting the first OEM runs the whole cascade before OEMList is announced; with
                // zero OEMs the earlier selection and its lists stay.
                if (_oemList.Count > 0)
                    SelectedOEM = _oemList[0];
                RaisePropertyChanged("OEMList");
            }
        }

        private void On_ImportFileDialogCommand()
        {
        }

        /// <summary>
        /// Reads bytes from the address up to a zero byte or the end of the file. It leaves the
        /// reader just past that byte. The bytes are decoded as UTF-8 in one pass, so multi-byte characters stay whole.
        /// </summary>
        private string ReadString(uint address)
        {
            _binaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> nameBytes = new List<byte>();
            byte[] singleByte = new byte[1];
            //read string
            while (true)
            {
                if (_binaryReader.BaseStream.Read(singleByte, 0, 1) == 0)
                {
                    break;
                }
                // A single byte decodes to "\0" only when it is 0, so this tests for the
                // terminator; the collected bytes are decoded together at the end.
                string theString = Encoding.UTF8.GetString(singleByte);
                if (theString == "\0")
                {
                    break;
                }
                else
                    nameBytes.Add(singleByte[0]);

            }
            // e.g. bytes C3 A9 00 give "é", because both bytes are decoded as one sequence.
            return Encoding.UTF8.GetString(nameBytes.ToArray());
        }

        private string _GetLocalizedString(uint address)
        {
            _binaryReader.BaseStream.Seek(address, SeekOrigin.Begin);
            // The 4 bytes at address are a little-endian pointer to the text; if they hold 0x200,
            // the string is read from 0x200.
            uint nameAddress = _binaryReader.ReadUInt32();

            return ReadString(nameAddress);
        }

        /// <summary>
        /// _dbFileStream and _binaryReader are set together when a file opens and stay null until
        /// then.
        /// </summary>
        private FileStream _dbFileStream;
        private BinaryReader _binaryReader;
        private void On_ShowProductCommand()
        {

        }

        private void OEMProductMapping()
        {
        }

        private void ProductParameterMapping()
        {
        }

        private void ParameterTypeOptionMapping()
        {
        }
        #endregion

        public override void AddNew()
        {
        }

        public override void EditSelected()
        {
        }

        public override void DeleteSelected()
        {
        }

        public override void Save()
        {
        }

        #region Private Members
        private RelayCommand _fileDialogCommand;
        private RelayCommand _checkValidityCommand;
        private RelayCommand _importFileDialogCommand;
        private RelayCommand _showProductCommand;
        private RelayCommand _oemProductMappingCommand;
        private RelayCommand _productParameterMappingCommand;
        private RelayCommand _parameterTypeOptionMappingCommand;
        private RelayCommand _showMenuCommand;
        /// <summary>
        /// Backing field for OEMList; On_FileDialogCommand assigns it directly and raises the
        /// notification itself.
        /// </summary>
        private List<OEMDetail> _oemList;
        private string _fileName;
        private string _importFileName;
        private ParameterFromFile _selectedProductParameter;
        private List<ProductFromFile> _productList;
        private List<OEMProductDetail> _OEMProductList;
        private List<ParameterDetail> _parameterList;
        private List<ProductGroupDetail> _oemProductGroupList;
        private List<GroupParameterDetail> _productGroupParameterList;
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;

        #endregion
    }
}
