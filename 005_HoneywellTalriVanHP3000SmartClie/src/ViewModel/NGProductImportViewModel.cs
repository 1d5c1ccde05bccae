/*
 * Imports product definitions into the database from a legacy data file and an Excel workbook,
 * driven by the commands of a popup window. The workbook's sheets are read through OLE DB into
 * DataSets. A chain of background workers then runs the legacy parser, the Excel import and the
 * Excel_RunALL procedure, and each worker starts only when the one before it finished without an
 * error. The Excel import runs in a fixed order: memory maps, parameter types, parameters,
 * products with their groups, and last the links between each product's groups and parameters with
 * their default values. Every step shares the loaded DataSets and one entity context, and later
 * steps find rows written by earlier ones by name or by ExcelId, so the order matters.
 */
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Popup view model whose commands start the imports. The loaded DataSets, the product list and
    /// the progress log live in fields, and later runs replace or clear them.
    /// </summary>
    public class NGProductImportViewModel : PopupWindowViewModelBase
    {
        /// <summary>
        /// One context serves every step, both on the calling thread and inside the worker DoWork
        /// handlers. The stored procedure calls p_Clear_Complete_Database, Add_Update_Message and
        /// Excel_RunALL also go through this instance.
        /// </summary>
        HP3000Entities db;

        /// <summary>
        /// Holds the "Parameter Defaults" sheet, filled by _ImportNextGenProducts. The connection
        /// uses HDR=no, so sheet row 1 becomes DataTable row 0. Every row constant in this class is
        /// therefore a zero-based index into Tables[0], and each end constant is exclusive because
        /// the loops compare with &lt;.
        /// </summary>
        DataSet _mainDataSet;
        /// <summary>
        /// Rebuilt from NGFileName each time a sheet is read, by both _ImportNextGenProducts and
        /// On_ImportMessagesCommand. A new NGFileName therefore affects only the next read.
        /// </summary>
        private string connectionString;

        /// <summary>
        /// ProductService used by _MapChannel, _MapScene, _MapAsset and _MapUserOverrideParameters
        /// to store product defaults. ImportProducts and _MapProductWideParameters declare a local
        /// with the same name, and that local hides this field inside them.
        /// </summary>
        ProductService ps;

        #region Constructor
        /// <summary>
        /// Starts with the progress area and all four done markers collapsed, and fills both file
        /// names with default paths, so the import can run without opening either dialog. No sheet
        /// is read here; the workbook is loaded only when _ImportNextGenProducts runs.
        /// </summary>
        public NGProductImportViewModel(MainViewModelBase mainViewModel, MetroWindow window)
            : base(mainViewModel, window)
        {
            MemoryMapDoneVisibility = System.Windows.Visibility.Collapsed;
            ParameterTypeDoneVisibility = System.Windows.Visibility.Collapsed;
            ParameterDoneVisibility = System.Windows.Visibility.Collapsed;
            ProductsDoneVisibility = System.Windows.Visibility.Collapsed;
            db = new HP3000Entities();
            _progressText = new StringBuilder();
            ProgressVisibility = System.Windows.Visibility.Collapsed;
            ps = new ProductService();
            NGFileName = "C:\\_Office\\HP3000_Windows_App\\sys\\Product Parameter SKU Mapping.xlsx";
            LegacyFileName = "C:\\_Office\\HP3000_Windows_App\\sys\\HP2000 4_61b.hdt";
        }
        #endregion Constructor

        #region Properties

        private Visibility _progressVisibility;
        /// <summary>
        /// Raises the change event on every assignment, unlike the done markers below, which return
        /// early when the value is unchanged. Import and On_ImportLegacyCommand show it.
        /// _StepFailed and the last completed handler of the chain hide it.
        /// </summary>
        public Visibility ProgressVisibility
        {
            get { return _progressVisibility; }
            set
            {
                _progressVisibility = value;
                RaisePropertyChanged("ProgressVisibility");
            }
        }

        private Visibility _productsDoneVisibility;
        /// <summary>
        /// One of four markers that ngImportWorker_DoWork sets to visible as each Excel step
        /// returns. Only the constructor sets them to Collapsed, so after one run they stay visible
        /// through later runs in the same window.
        /// </summary>
        public Visibility ProductsDoneVisibility
        {
            get { return _productsDoneVisibility; }
            set
            {
                if (_productsDoneVisibility == value) { return; }
                _productsDoneVisibility = value;
                RaisePropertyChanged("ProductsDoneVisibility");
            }
        }

        private Visibility _parameterTypeDoneVisibility;
        public Visibility ParameterTypeDoneVisibility
        {
            get { return _parameterTypeDoneVisibility; }
            set
            {
                if (_parameterTypeDoneVisibility == value) { return; }
                _parameterTypeDoneVisibility = value;
                RaisePropertyChanged("ParameterTypeDoneVisibility");
            }
        }

        private Visibility _memoryMapDoneVisibility;
        public Visibility MemoryMapDoneVisibility
        {
            get { return _memoryMapDoneVisibility; }
            set
            {
                if (_memoryMapDoneVisibility == value) { return; }
                _memoryMapDoneVisibility = value;
                RaisePropertyChanged("MemoryMapDoneVisibility");
            }
        }

        private Visibility _parameterDoneVisibility;
        public Visibility ParameterDoneVisibility
        {
            get { return _parameterDoneVisibility; }
            set
            {
                if (_parameterDoneVisibility == value) { return; }
                _parameterDoneVisibility = value;
                RaisePropertyChanged("ParameterDoneVisibility");
            }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName == value) { return; }
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }



        private string _legacyFileName;
        /// <summary>
        /// Path given to HP2000DBParser by both legacy worker steps. It holds the constructor
        /// default until a developer picks a file through LegacyFileDialogCommand.
        /// </summary>
        public string LegacyFileName
        {
            get { return _legacyFileName; }
            set
            {
                _legacyFileName = value;
                RaisePropertyChanged("LegacyFileName");
            }
        }

        private string _ngFileName;
        /// <summary>
        /// Workbook path used by every Excel read, including the Messages sheet. Choosing a file
        /// through the dialog sets this and reloads the other sheets at once.
        /// </summary>
        public string NGFileName
        {
            get { return _ngFileName; }
            set
            {
                _ngFileName = value;
                RaisePropertyChanged("NGFileName");
            }
        }

        StringBuilder _progressText;
        /// <summary>
        /// Read-only view of the log. _UpdateProgress appends a line and raises the change event
        /// for this name, and each read builds the whole string again from the StringBuilder.
        /// </summary>
        public string ProgressText
        {
            get { return _progressText.ToString(); }
        }



        /// <summary>
        /// Each command is created on its first access and then kept in its backing field, so
        /// bindings always get the same instance. None is given a CanExecute delegate.
        /// </summary>
        private RelayCommand _importParameterCommand;
        /// <summary>
        /// Runs ImportParameters on the calling thread and does not clear the database first.
        /// Running it twice passes a second set of new Parameter objects to Add.
        /// </summary>
        public RelayCommand ImportParameterCommand
        {
            get
            {
                return _importParameterCommand
                    ?? (_importParameterCommand = new RelayCommand(ImportParameters));
            }
        }
        /// <summary>
        /// This command, ImportParameterTypesCommand and ImportProductsCommand each run one step
        /// directly on the calling thread. They run outside the worker chain, so _StepFailed does
        /// not handle an exception they throw, and they set no done marker.
        /// </summary>
        private RelayCommand _importMemoryMapCommand;
        public RelayCommand ImportMemoryMapCommand
        {
            get
            {
                return _importMemoryMapCommand
                    ?? (_importMemoryMapCommand = new RelayCommand(ImportMemoryMap));
            }
        }
        private RelayCommand _importParameterTypesCommand;
        public RelayCommand ImportParameterTypesCommand
        {
            get
            {
                return _importParameterTypesCommand
                    ?? (_importParameterTypesCommand = new RelayCommand(ImportParameterTypes));
            }
        }
        private RelayCommand _importProductsCommand;
        public RelayCommand ImportProductsCommand
        {
            get
            {
                return _importProductsCommand
                    ?? (_importProductsCommand = new RelayCommand(ImportProducts));
            }
        }

        /// <summary>
        /// Reads the Messages sheet from NGFileName each time it runs; it does not depend on the
        /// DataSets loaded by the dialog.
        /// </summary>
        private RelayCommand _importMessagesCommand;
        public RelayCommand ImportMessagesCommand
        {
            get
            {
                return _importMessagesCommand
                    ?? (_importMessagesCommand = new RelayCommand(On_ImportMessagesCommand));
            }
        }

        /// <summary>
        /// Runs the clear procedure with no progress text. It does not reset the done markers or
        /// the loaded DataSets.
        /// </summary>
        private RelayCommand _clearCompleteDBCommand;
        public RelayCommand ClearCompleteDBCommand
        {
            get
            {
                return _clearCompleteDBCommand
                    ?? (_clearCompleteDBCommand = new RelayCommand(On_ClearCompleteDBCommand));
            }
        }

        /// <summary>
        /// Starts the shorter chain, which runs the legacy step and then the porting procedure and
        /// skips the Excel import.
        /// </summary>
        private RelayCommand _importLegacyCommand;
        public RelayCommand ImportLegacyCommand
        {
            get
            {
                return _importLegacyCommand
                    ?? (_importLegacyCommand = new RelayCommand(On_ImportLegacyCommand));
            }
        }


        /// <summary>
        /// Name of the sheet read into _mainDataSet. It is used with a trailing "$" in the OLE DB
        /// select, which is how the ACE provider addresses a whole worksheet.
        /// </summary>
        private const string Main_Sheet_Name = "Parameter Defaults";

        private const bool ImportProductFlag = false;

        /// <summary>
        /// To Import each system wide paratemer as seperate parameter. As of now it is not required as all system wide parameters can be shared
        /// </summary>
        private const bool ImportSystemWideParameter = false;

        // Inclusive product import start column in excel sheet
        private const int PROD_START_COLUMN = 7;

        // Exclusive product import end column in excel sheet
        private const int PROD_END_COLUMN = 21;

        // Inclusive product import start row
        private const int PROD_START_ROW = 1;

        // Exclusive product import end row
        private const int PROD_END_ROW = 5;

        // Product WidePrarmeter Start Row Number
        private const int ProductWideParameter_Start_Row = 7;

        // Product WideParameter End Row Number
        private const int ProductWideParameter_End_Row = 40;

        // Scene Parameter Start Row Number 
        private const int Scene_Start_Row = 42;

        // Scene Parameter End Row Number
        private const int Scene_End_Row = 49;

        // Override Parameter Start Row Number 
        private const int Override_Start_Row = 51;

        // Override Parameter End Row Number
        private const int Override_End_Row = 56;

        // Channel Specific Parameter Start Row Number
        private const int ChannelSpecific_Start_Row = 57;

        // Channel Specific Parameter End Row Number
        private const int ChannelSpecific_End_Row = 101;

        // Asset Prarmeter Start Row Number
        private const int Asset_Start_Row = 102;

        // Asset Parameter End Row Number
        private const int Asset_End_Row = 112;

        // Summary Parameter Start Row Number
        private const int SummaryParameter_Start_Row = 113;

        // Summary Parameter End Row Number
        private const int SummaryParameter_End_Row = 124;

        // Debug Parameter Start Row Number 
        private const int Debug_Start_Row = 125;

        // Debug Parameter End Row Number
        private const int Debug_End_Row = 138;

        // DateTime Parameter Start Row Number 
        private const int DateTime_Start_Row = 139;

        // DateTime Parameter End Row Number
        private const int DateTime_End_Row = 146;

        // Access Level Column Number in Excel ParameterType Sheet
        private const int AccessibilityLevelColumn = 4;

        // Unique Name Column Number in Excel Parameter Sheet
        private const int UniqueNameColumn = 5;

        // Parameter Type Column Number in Excel
        private const int ParameterTypeColumn = 6;

        #endregion Properties

        #region COmmands
        /// <summary>
        /// Starts Import, the full sequence of clearing the database, importing messages and
        /// running the three-worker chain.
        /// </summary>
        private RelayCommand _importCommand;
        public RelayCommand OEMProductMappingCommand
        {
            get
            {
                return _importCommand
                    ?? (_importCommand = new RelayCommand(Import));
            }
        }

        private RelayCommand _nGFileDialogCommand;
        public RelayCommand NGFileDialogCommand
        {
            get
            {
                return _nGFileDialogCommand
                    ?? (_nGFileDialogCommand = new RelayCommand(On_NGFileDialogCommand));
            }
        }

        /// <summary>
        /// Limits the dialog to .xlsx files. ShowDialog returns a nullable bool that is false when
        /// the user cancels, and in that case NGFileName and the loaded sheets keep their earlier
        /// values.
        /// </summary>
        private void On_NGFileDialogCommand()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".xlsx";
            openFileDialog.Filter = "All Excel Files (*.xlsx)|*.xlsx";
            if (openFileDialog.ShowDialog().Value)
            {
                NGFileName = openFileDialog.FileName;
                // The single import steps read the sheets, so they are loaded when the file is chosen.
                _ImportNextGenProducts();
            }
        }

        private RelayCommand _legacyFileDialogCommand;
        public RelayCommand LegacyFileDialogCommand
        {
            get
            {
                return _legacyFileDialogCommand
                    ?? (_legacyFileDialogCommand = new RelayCommand(On_LegacyFileDialogCommand));
            }
        }

        /// <summary>
        /// When no user is set, UserUtility.InitializeUser runs and CurrentUser is read again. Only
        /// a user in the Developer role gets the dialog; for any other user the command does
        /// nothing.
        /// </summary>
        private void On_LegacyFileDialogCommand()
        {
            if (_mainViewModel.CurrentUser == null)
                UserUtility.InitializeUser();
            if (_mainViewModel.CurrentUser.IsUserInRole(UserRoles.Developer))
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".hdt";
                openFileDialog.Filter = "HP2000 Data File (*.hdt)|*.hdt";
                if (openFileDialog.ShowDialog().Value)
                {
                    LegacyFileName = openFileDialog.FileName;
                }
            }
        }
        #endregion
        /// <summary>
        /// Filled by ImportProducts with every product it created. ProductCount gives 0 before the
        /// first import, and neither property raises a change event when the list is filled.
        /// </summary>
        public List<Product> ProductList { get { return _productList; } }
        private List<Product> _productList;
        public int ProductCount { get { return _productList == null ? 0 : _productList.Count; } }

        List<string> SWParameters = new List<string>();
        List<string> PWParameters = new List<string>();
        List<string> CWParameters = new List<string>();
        OEMProductService _oemProductService = new OEMProductService();


        /// <summary>
        /// _ImportParameters sets these to the type ids of the power up parameter and of its
        /// duplicate; they stay -1 until then. The mapping code finds the duplicate by its name,
        /// not through these fields.
        /// </summary>
        int _powerUpParameterType = -1;
        int _powerUp_DuplicateParameterType = -1;

        // These are the product which needs not to have power up from monitor
        string[] _powerUp_exclude_ProductNames = new string[] { "LS3000D", "LS3000DMB", "LS3000DHB" };

        /// <summary>
        /// Maps each product to the groups whose names start with the product name.
        /// </summary>
        private void MapProductGroups()
        {


            // Get All Products
            var products = db.Products.Where(p => p.Id > 87).ToList();

            // Get all groups
            var groups = db.Groups.Select(g => g).ToList();

            // Only products with Id above 87 are linked. Each group whose name starts with the
            // product name gets an active, direct link, numbered from 0 in list order. For product
            // P with groups P_D0 and P_PWP, GroupOrder becomes 0 and 1.
            foreach (var product in products)
            {
                var pname = product.Name;
                var fgroups = groups.Where(g => g.Name.StartsWith(pname)).ToList();
                int order = 0;
                foreach (var group in fgroups)
                {
                    ProductGroup pg = new ProductGroup()
                    {
                        GroupId = group.Id,
                        IsActive = true,
                        IsDiretct = true,
                        ProductId = product.Id,
                        GroupOrder = order++,

                    };
                    db.ProductGroups.Add(pg);
                }
            }
            // Every new link is saved in this one SaveChanges after both loops finish, so an error
            // thrown inside the loops leaves none of them stored.
            db.SaveChanges();
        }
        #region Private Methods

        /// <summary>
        /// The first three sets hold the sheets "Memory Map", "Product Ids" and "Parameter Type",
        /// loaded by _ImportNextGenProducts. The last holds "Messages", loaded by
        /// On_ImportMessagesCommand. Each step reads only Tables[0] of its set.
        /// </summary>
        private DataSet dataSetMemoryMap;
        private DataSet dataSetProdIds;
        private DataSet dataSetPT;
        private DataSet dataSetMessages;
        /// <summary>
        /// Service instances shared by the import and mapping methods. ImportProducts and
        /// MapProductParameters declare locals with the same name as lds, so those two methods use
        /// their own instances.
        /// </summary>
        ParameterTypeService pmts = new ParameterTypeService();
        LocalizationDataService lds = new LocalizationDataService();
        GroupService gs = new GroupService();
        MemoryMapService _memoryMapService = new MemoryMapService();
        /// <summary>
        /// Used only by AddGroups, which calls it to create the link between a product and a group.
        /// </summary>
        private ProductService _ps = new ProductService();
        /// <summary>
        /// Loads four sheets of NGFileName into new DataSets and replaces any that an earlier load
        /// filled. In the connection string, HDR=no keeps the header row as data row 0. IMEX=1
        /// makes the ACE provider read columns of mixed types as text, which is why the readers
        /// call ToString or Convert on every cell. A missing file or sheet makes Fill throw.
        /// </summary>
        private void _ImportNextGenProducts()
        {
            this.connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=no;IMEX=1;\"", NGFileName);
            string commandString = string.Format("select * from [{0}$]", Main_Sheet_Name);
            string commandString1 = string.Format("select * from [{0}$]", "Parameter Type");
            string commandString3 = string.Format("select * from [{0}$]", "Product Ids");
            string commandString4 = string.Format("select * from [{0}$]", "Memory Map");

            // Output data to a dataset
            dataSetMemoryMap = new DataSet();
            OleDbDataAdapter dataAdapter4 = new OleDbDataAdapter(commandString4, connectionString);
            dataAdapter4.Fill(dataSetMemoryMap);

            // The main sheet is loaded here, after the memory map. The import steps run only after
            // all four Fill calls have returned, so the load order among the sheets does not
            // matter to them.
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(commandString, connectionString);
            _mainDataSet = new DataSet();
            dataAdapter.Fill(_mainDataSet);

            dataSetProdIds = new DataSet();
            OleDbDataAdapter dataAdapter3 = new OleDbDataAdapter(commandString3, connectionString);
            dataAdapter3.Fill(dataSetProdIds);

            OleDbDataAdapter dataAdapter1 = new OleDbDataAdapter(commandString1, connectionString);
            dataSetPT = new DataSet();
            dataAdapter1.Fill(dataSetPT);
        }

        /// <summary>
        /// Appends one line that ends in "\n" and notifies the binding. It is called from the
        /// calling thread and also from inside the DoWork handlers.
        /// </summary>
        private void _UpdateProgress(string message)
        {
            _progressText.Append(message + "\n");
            RaisePropertyChanged("ProgressText");
        }

        /// <summary>
        /// A step that threw ends the chain: its error is shown and no later step runs.
        /// </summary>
        private bool _StepFailed(RunWorkerCompletedEventArgs e)
        {
            // A null Error means the step succeeded and the chain may go on. Otherwise the
            // progress area is hidden, the message is logged and shown in a dialog, and the caller
            // returns without starting the next worker.
            if (e.Error == null)
                return false;
            ProgressVisibility = System.Windows.Visibility.Collapsed;
            _UpdateProgress(e.Error.Message);
            MessageBoxHelper.ShowMessageAsync(gl, Common.LocalizationHelper.GetLocalizedString("H_Error"), e.Error.Message);
            return true;
        }

        /// <summary>
        /// Clears the database, imports the messages and starts the background work in the below sequence
        /// 1. Import Legacy Products 
        /// 2. Import NextGen products: MemoryMaps, ParameterTypes, Parameters, Products, MapProductParameters
        /// 3. Run Excel Porting SP in DB
        /// </summary>
        private void Import()
        {
            // The database is cleared on the calling thread before any worker starts, so the whole
            // clear has finished before the legacy step begins.
            ProgressVisibility = System.Windows.Visibility.Visible;

            _progressText.Clear();

            _UpdateProgress("Clearing database...");
            db.p_Clear_Complete_Database();
            _UpdateProgress("Completed clearing database...");

            _UpdateProgress("Importing legacy products...");
            // Only the first worker starts here. Each completed handler starts the next one, in
            // the order legacy, Excel, porting, so the three steps never run at the same time.
            AbortableBackgroundWorker worker = new AbortableBackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(legacyWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(legacyWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();

            // Messages are read from NGFileName on the calling thread right after the first worker
            // starts. They are therefore imported while the legacy step runs in the background,
            // and they take no part in the chain or its error handling.
            On_ImportMessagesCommand();
        }

        /// <summary>
        /// Works like Import except for the chain it starts, which goes from the legacy step
        /// straight to the porting procedure and creates no parameters or products from the
        /// workbook. Messages are still read from NGFileName.
        /// </summary>
        private void On_ImportLegacyCommand()
        {
            ProgressVisibility = System.Windows.Visibility.Visible;

            _progressText.Clear();

            _UpdateProgress("Clearing database...");
            db.p_Clear_Complete_Database();
            _UpdateProgress("Completed clearing database...");

            _UpdateProgress("Importing legacy products...");
            AbortableBackgroundWorker worker = new AbortableBackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnlylegacyWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnlylegacyWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();
            On_ImportMessagesCommand();
        }

        /// <summary>
        /// On success this starts the porting worker directly. No completion line for the legacy
        /// step is logged on this path, unlike in legacyWorker_RunWorkerCompleted.
        /// </summary>
        private void OnlylegacyWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_StepFailed(e))
                return;
            AbortableBackgroundWorker portingSPWorker = new AbortableBackgroundWorker();
            portingSPWorker.DoWork += new DoWorkEventHandler(portingSPWorker_DoWork);
            portingSPWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(portingSPWorker_RunWorkerCompleted);
            portingSPWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Creating an HP2000DBParser with LegacyFileName is the entire step, and the instance is
        /// not kept afterwards.
        /// </summary>
        private void OnlylegacyWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Legacy  Parser
            HP2000DBParser hParser = new HP2000DBParser(_mainViewModel, LegacyFileName);
        }

        /// <summary>
        /// Runs the clear procedure alone, on the calling thread.
        /// </summary>
        private void On_ClearCompleteDBCommand()
        {
            db.p_Clear_Complete_Database();
        }

        /// <summary>
        /// Does the same work as OnlylegacyWorker_DoWork. The difference lies in the completed
        /// handler, which continues with the Excel import before porting.
        /// </summary>
        private void legacyWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Legacy  Parser
            HP2000DBParser hParser = new HP2000DBParser(_mainViewModel, LegacyFileName);
        }

        private void legacyWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_StepFailed(e))
                return;
            // This line is logged only when the step succeeded, so after a failure the log ends
            // with the error message that _StepFailed added.
            _UpdateProgress("Completed importing legacy products...");
            AbortableBackgroundWorker ngImportWorker = new AbortableBackgroundWorker();
            ngImportWorker.DoWork += new DoWorkEventHandler(ngImportWorker_DoWork);
            ngImportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ngImportWorker_RunWorkerCompleted);
            ngImportWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Second link of the full chain. The porting worker it starts also runs at the end of the
        /// legacy-only chain.
        /// </summary>
        private void ngImportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_StepFailed(e))
                return;
            _UpdateProgress("Completed importing nextgen products...");
            AbortableBackgroundWorker portingSPWorker = new AbortableBackgroundWorker();
            portingSPWorker.DoWork += new DoWorkEventHandler(portingSPWorker_DoWork);
            portingSPWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(portingSPWorker_RunWorkerCompleted);
            portingSPWorker.RunWorkerAsync();

        }

        /// <summary>
        /// Last handler of both chains. It hides the progress area and shows the localized success
        /// message only when the procedure finished without an error.
        /// </summary>
        private void portingSPWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_StepFailed(e))
                return;
            ProgressVisibility = System.Windows.Visibility.Collapsed;
            _UpdateProgress("Completed porting stored procedure...");
            MessageBoxHelper.ShowLocalizedMessageAsync(gl, "S_Info", "M_Product_Import_Success");
        }

        /// <summary>
        /// ObjectContext.CommandTimeout is given in seconds, so Excel_RunALL may run for up to 400
        /// seconds before the command is cancelled. The setting stays on the shared context for
        /// every command it sends later.
        /// </summary>
        private void portingSPWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _UpdateProgress("Porting stored procedure...");
            ((IObjectContextAdapter)db).ObjectContext.CommandTimeout = 400;
            db.Excel_RunALL();
        }

        /// <summary>
        /// The order is needed. Parameters look up their type by ExcelId, so parameter types must
        /// be imported first. ImportProducts creates each product's groups, and
        /// MapProductParameters links parameters to those groups, so both products and parameters
        /// must exist before mapping. Each marker is shown only after its step returns, so an
        /// exception leaves the later markers hidden.
        /// </summary>
        private void ngImportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _UpdateProgress("Importing nextgen products...");
            _ImportNextGenProducts();

            ImportMemoryMap();
            MemoryMapDoneVisibility = System.Windows.Visibility.Visible;

            ImportParameterTypes();
            ParameterTypeDoneVisibility = System.Windows.Visibility.Visible;

            ImportParameters();
            ParameterDoneVisibility = System.Windows.Visibility.Visible;

            ImportProducts();
            ProductsDoneVisibility = System.Windows.Visibility.Visible;

            MapProductParameters();
        }

        /// <summary>
        /// Reads the Messages sheet and passes each data row to Add_Update_Message with -1 as its
        /// first argument. Columns 0 to 3 hold id, title, info text and help text.
        /// </summary>
        private void On_ImportMessagesCommand()
        {
            this.connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=no;IMEX=1;\"", NGFileName);
            string commandString = string.Format("select * from [{0}$]", "Messages");
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(commandString, connectionString);
            dataSetMessages = new DataSet();
            dataAdapter.Fill(dataSetMessages);

            DataTable table1 = dataSetMessages.Tables[0];

            // The loop starts at 1 because row 0 is the header row, which HDR=no keeps as data.
            for (int i = 1; i < table1.Rows.Count; i++)
            {
                // Convert.ToInt16 accepts ids from -32768 to 32767 only. Text that is not numeric,
                // or an id outside that range, throws and stops the loop at that row.
                int messageId = Convert.ToInt16(table1.Rows[i][0]);
                string messageTitle = table1.Rows[i][1].ToString();
                string messageInfo = table1.Rows[i][2].ToString();
                string messageHelp = table1.Rows[i][3].ToString();

                db.Add_Update_Message(-1, messageId, messageTitle, messageInfo, messageHelp);
            }
        }

        /// <summary>
        /// Reads five columns per data row, skipping header row 0: map name, address, current
        /// offset, set point offset and threshold count. The numbers are parsed from the cell text,
        /// so an empty or non-integer cell throws FormatException and the import stops at that row.
        /// </summary>
        private void ImportMemoryMap()
        {
            DataTable table = dataSetMemoryMap.Tables[0];
            for (int i = 1; i < table.Rows.Count; i++)
            {
                string mapName = table.Rows[i][0].ToString();
                int address = Convert.ToInt32(table.Rows[i][1].ToString());
                int currentOffset = Convert.ToInt32(table.Rows[i][2].ToString());
                int setPointOffset = Convert.ToInt32(table.Rows[i][3].ToString());
                int thresHoldCount = Convert.ToInt32(table.Rows[i][4].ToString());

                db.InsertExcelDataTo_MemoryMap(mapName, address, currentOffset, setPointOffset, thresHoldCount);
            }
        }

        /// <summary>
        /// Builds parameter types and their options from the Parameter Type sheet. Column 0 is the
        /// ExcelId, column 1 groups rows into types, column 2 is the type name, column 3 marks
        /// range rows, and columns 4 to 9 describe the options.
        /// </summary>
        private void ImportParameterTypes()
        {
            DataTable table1 = dataSetPT.Tables[0];
            int i = 1;
            int previousId = 0;
            while (i < table1.Rows.Count)
            {
                // A new type is added only when column 1 differs from the previous row's value, so
                // consecutive rows with the same column 1 value share one type and add further
                // options. previousId starts at 0, so a first data row whose column 1 is 0 creates
                // no type.
                if (previousId != Convert.ToInt32(table1.Rows[i][1]))
                {
                    ParameterType pt = new ParameterType()
                    {
                        CreatedBy = _mainViewModel.CurrentUser.Id,
                        Name = table1.Rows[i][2].ToString(),
                        ExcelId = Convert.ToInt32(table1.Rows[i][0].ToString())
                    };
                    pmts.Add(pt, null);
                }

                // Check if parameter type is range type
                if (Convert.ToBoolean(table1.Rows[i][3]))
                {
                    int excelId = Convert.ToInt32(table1.Rows[i][0].ToString());
                    // The type just added is found again by this row's ExcelId, and only among
                    // types with Id above 79. In the range branch, a row whose type is not found
                    // adds no options.
                    var PT = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == excelId).FirstOrDefault();
                    if (PT != null)
                    {
                        int minNumber = Convert.ToInt32(table1.Rows[i][5]);
                        int maxNumber = Convert.ToInt32(table1.Rows[i][6]);
                        string suffix = string.Empty;
                        int stepValue = 1;
                        if (!string.IsNullOrEmpty(table1.Rows[i][9].ToString()))
                        {
                            stepValue = Convert.ToInt32(table1.Rows[i][9]);
                        }
                        if (!string.IsNullOrEmpty(table1.Rows[i][8].ToString()))
                        {
                            suffix = table1.Rows[i][8].ToString();
                        }
                        while (minNumber <= maxNumber)
                        {
                            db.p_Ins_Upd_ParameterTypeOption_For_HP3000_Import(-1, PT.Id, minNumber.ToString() + suffix, string.Empty, 0, minNumber.ToString(), _mainViewModel.CurrentUser.Id);
                            minNumber = minNumber + stepValue;
                        }

                    }
                }
                else
                {
                    // A row that is not a range stores a single option, with its display text from
                    // column 4 and its value from column 7.
                    int excelId = Convert.ToInt32(table1.Rows[i][0].ToString());
                    var PT = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == excelId).FirstOrDefault();

                    db.p_Ins_Upd_ParameterTypeOption_For_HP3000_Import(-1, PT.Id, table1.Rows[i][4].ToString(), string.Empty, 0, table1.Rows[i][7].ToString(), _mainViewModel.CurrentUser.Id);
                }
                // Stored after the row has been handled, so that the next row is compared with
                // this one.
                previousId = Convert.ToInt32(table1.Rows[i][1]);
                i++;
            }
        }

        /// <summary>
        /// Imports each block of the main sheet with its own type code. _ImportParameters treats
        /// code 47 as the asset block and codes 8 and 10 as blocks whose names include column 2;
        /// the other codes only mark the block. Each range is half-open, so the scene block covers
        /// rows 42 to 48.
        /// </summary>
        private void ImportParameters()
        {
            ExcelParameterType excelProdParamType = new ExcelParameterType()
            {
                RowStartIndex = ProductWideParameter_Start_Row,
                RowEndIndex = ProductWideParameter_End_Row,
                ParameterType = 2
            };


            ExcelParameterType excelChannelParamType = new ExcelParameterType()
            {
                RowStartIndex = ChannelSpecific_Start_Row,
                RowEndIndex = ChannelSpecific_End_Row,
                ParameterType = 3
            };

            ExcelParameterType excelSceneParamType = new ExcelParameterType()
            {
                RowStartIndex = Scene_Start_Row,
                RowEndIndex = Scene_End_Row,
                ParameterType = 4
            };

            ExcelParameterType excelAssetParamType = new ExcelParameterType()
            {
                RowStartIndex = Asset_Start_Row,
                RowEndIndex = Asset_End_Row,
                ParameterType = 47
            };
            ExcelParameterType excelUserOverrideParamType = new ExcelParameterType()
            {
                RowStartIndex = Override_Start_Row,
                RowEndIndex = Override_End_Row,
                ParameterType = 6
            };
            ExcelParameterType excelSummaryParamType = new ExcelParameterType()
            {
                RowStartIndex = SummaryParameter_Start_Row,
                RowEndIndex = SummaryParameter_End_Row,
                ParameterType = 8
            };
            ExcelParameterType excelDebugParamType = new ExcelParameterType()
            {
                RowStartIndex = Debug_Start_Row,
                RowEndIndex = Debug_End_Row,
                ParameterType = 9
            };

            ExcelParameterType excelDateTimeParamType = new ExcelParameterType()
            {
                RowStartIndex = DateTime_Start_Row,
                RowEndIndex = DateTime_End_Row,
                ParameterType = 10
            };


            // The power up duplicate is created in whichever of these calls covers the row whose
            // type has ExcelId 42, because _ImportParameters checks that id on every row.
            _ImportParameters(_mainDataSet, excelSceneParamType);
            _ImportParameters(_mainDataSet, excelProdParamType);
            _ImportParameters(_mainDataSet, excelChannelParamType);
            _ImportParameters(_mainDataSet, excelAssetParamType);
            _ImportParameters(_mainDataSet, excelUserOverrideParamType);
            _ImportParameters(_mainDataSet, excelSummaryParamType);
            _ImportParameters(_mainDataSet, excelDebugParamType);
            _ImportParameters(_mainDataSet, excelDateTimeParamType);
        }

        /// <summary>
        /// Goes through sheet rows 1 to 4 and columns 7 to 20 of the main sheet, and every cell
        /// that is not blank names a product, so at most 56 products are created. The trimmed name
        /// is matched against column 0 of the Product Ids sheet, which supplies the product id,
        /// frills, order and description.
        /// </summary>
        private void ImportProducts()
        {
            _productList = new List<Product>();

            ProductService ps = new ProductService();
            LocalizationDataService lds = new LocalizationDataService();

            for (int r = PROD_START_ROW; r < PROD_END_ROW; r++)
            {
                for (int l = PROD_START_COLUMN; l < PROD_END_COLUMN; l++)
                {
                    if (!string.IsNullOrWhiteSpace(_mainDataSet.Tables[0].Rows[(r)][l].ToString()))
                    {
                        Product product = new Product();
                        product.CreatedBy = _mainViewModel.CurrentUser.Id;
                        product.CreatedDate = DateTime.Now;
                        product.MemoryMapId = 1;
                        product.Name = _mainDataSet.Tables[0].Rows[(r)][l].ToString().Trim();
                        // When a Product Ids row matches, its column 5 becomes the English text of
                        // a new localization entry for the description. Without a match, the
                        // description id stays -1.
                        var productIds = dataSetProdIds.Tables[0].AsEnumerable().Where(p => p[0].ToString() == product.Name).FirstOrDefault();

                        int productDescriptionLanguageDataId = -1;

                        // Import ProductDesription Language Data
                        if (productIds != null)
                        {
                            LocalizationData ldata = new LocalizationData()
                            {
                                CreatedBy = _mainViewModel.CurrentUser.Id,
                                English = productIds[5].ToString()
                            };

                            productDescriptionLanguageDataId = lds.Add(ldata);
                        }

                        // This repeats the productIds lookup. Column 1 goes through
                        // Convert.ToUInt16, so the id must lie between 0 and 65535 or the
                        // conversion throws. Column 2 becomes Frills. Without a match, ProdId is 0
                        // and Frills is empty.
                        var productsForImport = dataSetProdIds.Tables[0].AsEnumerable().Where(p => p[0].ToString() == product.Name).FirstOrDefault();
                        if (productsForImport != null)
                        {
                            product.ProdId = (Int32)Convert.ToUInt16(productsForImport[1]);
                            product.Frills = productsForImport[2].ToString();
                        }
                        else
                        {
                            product.ProdId = 0;
                            product.Frills = string.Empty;
                        }
                        // NoOfBytes 0 and category 3, like MemoryMapId 1 above, are the same for
                        // every product imported here.
                        product.NoOfBytes = 0;
                        product.ProductDescriptionLanguageDataId = productDescriptionLanguageDataId;
                        product.IsActive = true;
                        product.ProductCategoryId = 3;


                        _productList.Add(product);
                        ps.Add(product);
                        // AddGroups runs after ps.Add and uses product.Id for its links. The
                        // column index is passed so that it reads this product's channel and
                        // switch lists from rows 0 and 50 of the same column.
                        AddGroups(product, l);

                        // Add Product ID, Frill and OEMRowIndex
                        Product prod = db.Products.Where(p => p.Name == product.Name).FirstOrDefault();

                        // The product is read back by name. When it is found, an OEM link with
                        // OEMId 1 is added, with ProductOrder taken from column 4 of the matching
                        // Product Ids row, or -1 when no row matched. Convert.ToInt16 limits that
                        // order to the range -32768 to 32767.
                        if (prod != null)
                        {

                            OEMProduct oemProduct = new OEMProduct()
                            {
                                OEMId = 1,
                                ProductId = prod.Id,
                                ProductOrder = productsForImport != null ? Convert.ToInt16(productsForImport[4]) : -1,
                                CreatedBy = _mainViewModel.CurrentUser.Id,
                                CreatedDate = DateTime.Now,
                                IsActive = true,
                            };
                            _oemProductService.Add(oemProduct);
                        }
                    }
                }
            }
        }

        #region Map Parameters to Product


        /// <summary>
        /// Links each filled row from 7 to 39 to the product's _PWP group and stores the whole cell
        /// text, not split on commas, as the product's default. The parameter is found by name,
        /// ignoring case, among non-asset parameters with Id above 155, and rows with no match are
        /// skipped. The order comes from column 2, or 0 when that cell is empty.
        /// </summary>
        private void _MapProductWideParameters(int column, List<Group> groupList, List<Parameter> parameterList, Product prod, string groupName)
        {
            ProductService ps = new ProductService();
            var PWPGroup = groupList.Where(grp => grp.Name == groupName + "_PWP").FirstOrDefault();

            if (PWPGroup != null)
            {
                // Product wide parameters



                for (int i = ProductWideParameter_Start_Row; i < ProductWideParameter_End_Row; i++)
                {
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                    {
                        string defaultValue = _mainDataSet.Tables[0].Rows[i][column].ToString();

                        string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();

                        var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                           && p.IsAsset == false && p.Id>155).FirstOrDefault();

                        int paramOrder = 0;

                        if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                            paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                        if (par != null)
                        {
                            gs.AddGroupParameter(par.Id, PWPGroup.Id, paramOrder);
                            ps.AddProductGroupParameterDefault(prod.Id, PWPGroup.Id, par.Id, defaultValue);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// A single value applies to every channel. With several values, the value at the channel's
        /// position in channelsSupported is used, and a value of "N/A" switches to NAParameter. For
        /// channels "D0,S1" and values "On, N/A", D0 gets the regular parameter with "On" and S1
        /// gets NAParameter with "N/A". The value list must have at least as many entries as the
        /// channel list.
        /// </summary>
        private void _MapChannel(string channelName, string[] defaultValues, string[] channelsSupported, Product prod, Parameter par, int paramOrder, Parameter NAParameter, Group group)
        {
            if (defaultValues.Length == 1)
            {
                gs.AddGroupParameter(par.Id, group.Id, paramOrder);
                ps.AddProductGroupParameterDefault(prod.Id, group.Id, par.Id, defaultValues[0]);
            }
            else
            {
                int index = Array.FindIndex(channelsSupported, w => w.Equals(channelName, StringComparison.InvariantCultureIgnoreCase));
                if (defaultValues[index].Equals("N/A", StringComparison.CurrentCultureIgnoreCase))
                {
                    gs.AddGroupParameter(NAParameter.Id, group.Id, paramOrder);
                    ps.AddProductGroupParameterDefault(prod.Id, group.Id, NAParameter.Id, defaultValues[index]);
                }
                else
                {
                    gs.AddGroupParameter(par.Id, group.Id, paramOrder);
                    ps.AddProductGroupParameterDefault(prod.Id, group.Id, par.Id, defaultValues[index]);
                }

            }

        }

        /// <summary>
        /// Maps rows 57 to 100 to the product's _D0, _S1 and _D1 groups. Each group is used only
        /// when it exists and its name is in channelsSupported. A name can have two parameters: the
        /// regular one, and one whose type is NAParameterTypeId, which serves cells holding "N/A".
        /// </summary>
        private void _MapChannelParameters(int column, string[] channelsSupported, List<Group> groupList, List<Parameter> parameterList, Product prod, string groupName, int NAParameterTypeId)
        {

            // D0 Group
            var D0Group = groupList.Where(grp => grp.Name == groupName + "_D0").FirstOrDefault();
            // S1 Group
            var S1Group = groupList.Where(grp => grp.Name == groupName + "_S1").FirstOrDefault();
            // D1 Group
            var D1Group = groupList.Where(grp => grp.Name == groupName + "_D1").FirstOrDefault();

            for (int i = ChannelSpecific_Start_Row; i < ChannelSpecific_End_Row; i++)
            {
                if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                {
                    string defaultValue = _mainDataSet.Tables[0].Rows[i][column].ToString();
                    // Values are split on commas and then trimmed. The channel names they line up
                    // with come unsplit from row 0 and are not trimmed, so "D0, S1" would give "
                    // S1", which no Contains check below matches.
                    string[] defaultValues = defaultValue.Split(',');

                    Parameter NAParam = null;
                    for (int j = 0; j < defaultValues.Length; j++)
                    {
                        defaultValues[j] = defaultValues[j].Trim();
                    }
                    string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();
                    int paramOrder = 0;
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                        paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                    // The N/A variant is looked up only when at least one trimmed value is "N/A",
                    // ignoring case as the comparison in _MapChannel does.
                    bool isNAChk = defaultValues.Contains("N/A", StringComparer.CurrentCultureIgnoreCase);

                    // If there is N/A check
                    if (isNAChk)
                    {
                        NAParam = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                            && p.IsAsset == false && p.ParameterTypeId == NAParameterTypeId && p.Id > 155).FirstOrDefault();
                    }
                    // The regular parameter excludes the N/A type, so a range row imported twice
                    // by _ImportParameters yields one match here and one NAParam match.
                    var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                       && p.IsAsset == false && p.Id > 155 && p.ParameterTypeId != NAParameterTypeId).FirstOrDefault();


                    if (par != null)
                    {
                        if (D0Group != null && channelsSupported.Contains("D0"))
                        {
                            // Map each channel parameter
                            _MapChannel("D0", defaultValues, channelsSupported, prod, par, paramOrder, NAParam, D0Group);
                        }
                        if (S1Group != null && channelsSupported.Contains("S1"))
                        {
                            // On S1, the "Power up state" row is mapped to the "Power up
                            // state_Duplicate" parameter for every product. The duplicate is
                            // created by _ImportParameters.
                            if (par.Name.Equals("Power up state", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var farPar = parameterList.Where(p => p.Name.Equals("Power up state_Duplicate", StringComparison.InvariantCultureIgnoreCase)
                                               && p.IsAsset == false && p.Id > 155
                                               && p.ParameterTypeId != NAParameterTypeId).FirstOrDefault();

                                _MapChannel("S1", defaultValues, channelsSupported, prod, farPar, paramOrder, NAParam, S1Group);
                            }
                            else
                            {
                                _MapChannel("S1", defaultValues, channelsSupported, prod, par, paramOrder, NAParam, S1Group);
                            }
                        }
                        if (D1Group != null && channelsSupported.Contains("D1"))
                        {
                            // On D1, the duplicate is used only for the products named in
                            // _powerUp_exclude_ProductNames. All other products, and D0 in every
                            // case, keep the regular parameter.
                            if (_powerUp_exclude_ProductNames.Contains(prod.Name) && par.Name.Equals("Power up state", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var farPar = parameterList.Where(p => p.Name.Equals("Power up state_Duplicate", StringComparison.InvariantCultureIgnoreCase)
                                                  && p.IsAsset == false && p.Id > 155
                                                  && p.ParameterTypeId != NAParameterTypeId).FirstOrDefault();
                                _MapChannel("D1", defaultValues, channelsSupported, prod, farPar, paramOrder, NAParam, D1Group);
                            }
                            else
                            {
                                _MapChannel("D1", defaultValues, channelsSupported, prod, par, paramOrder, NAParam, D1Group);
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Every scene group gets the link to the parameter. One value is shared by all scenes;
        /// otherwise scene n takes element n-1. The values "10, 20, 30, 40, 50, 60" give Scene 3
        /// the value "30".
        /// </summary>
        private void _MapScene(Group scene, int sceneNumber, string[] defaultValues, Product prod, Parameter par, int paramOrder)
        {
            gs.AddGroupParameter(par.Id, scene.Id, paramOrder);
            if (defaultValues.Length == 1)
            {
                ps.AddProductGroupParameterDefault(prod.Id, scene.Id, par.Id, defaultValues[0]);
            }
            else
            {
                ps.AddProductGroupParameterDefault(prod.Id, scene.Id, par.Id, defaultValues[sceneNumber]);
            }

        }

        /// <summary>
        /// Maps rows 42 to 48 to the product's six scene groups. A group missing from groupList is
        /// skipped, so AddGroups must have created it before this runs.
        /// </summary>
        private void _MapSceneParameters(int column, List<Group> groupList, List<Parameter> parameterList, Product prod, string groupName)
        {
            // Scene 1 Group
            var scene1Group = groupList.Where(grp => grp.Name == groupName + "_Scene 1").FirstOrDefault();
            // Scene 2 Group
            var scene2Group = groupList.Where(grp => grp.Name == groupName + "_Scene 2").FirstOrDefault();
            // Scene 3 Group
            var scene3Group = groupList.Where(grp => grp.Name == groupName + "_Scene 3").FirstOrDefault();
            // Scene 4 Group
            var scene4Group = groupList.Where(grp => grp.Name == groupName + "_Scene 4").FirstOrDefault();
            // Scene 5 Group
            var scene5Group = groupList.Where(grp => grp.Name == groupName + "_Scene 5").FirstOrDefault();
            // Scene 6 Group
            var scene6Group = groupList.Where(grp => grp.Name == groupName + "_Scene 6").FirstOrDefault();

            // Scene parameters
            for (int i = Scene_Start_Row; i < Scene_End_Row; i++)
            {
                if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                {
                    string defaultValue = _mainDataSet.Tables[0].Rows[i][column].ToString();
                    string[] defaultValues = defaultValue.Split(',');
                    for (int j = 0; j < defaultValues.Length; j++)
                    {
                        defaultValues[j] = defaultValues[j].Trim();
                    }
                    string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();


                    var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                       && p.IsAsset == false && p.Id > 155).FirstOrDefault();

                    int paramOrder = 0;
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                        paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                    if (par != null)
                    {
                        if (scene1Group != null)
                        {
                            _MapScene(scene1Group, 0, defaultValues, prod, par, paramOrder);
                        }
                        if (scene2Group != null)
                        {
                            _MapScene(scene2Group, 1, defaultValues, prod, par, paramOrder);
                        }
                        if (scene3Group != null)
                        {
                            _MapScene(scene3Group, 2, defaultValues, prod, par, paramOrder);
                        }
                        if (scene4Group != null)
                        {
                            _MapScene(scene4Group, 3, defaultValues, prod, par, paramOrder);
                        }
                        if (scene5Group != null)
                        {
                            _MapScene(scene5Group, 4, defaultValues, prod, par, paramOrder);
                        }
                        if (scene6Group != null)
                        {
                            _MapScene(scene6Group, 5, defaultValues, prod, par, paramOrder);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Follows the same rule as _MapChannel without the N/A switch. One value applies to every
        /// channel; otherwise the channel's position in channelsSupported picks the value.
        /// </summary>
        private void _MapAsset(string channelName, Group channel, string[] channelsSupported, string[] defaultValues, Product prod, Parameter par, int paramOrder)
        {
            gs.AddGroupParameter(par.Id, channel.Id, paramOrder);
            if (defaultValues.Length == 1)
            {
                ps.AddProductGroupParameterDefault(prod.Id, channel.Id, par.Id, defaultValues[0]);
            }
            else
            {
                int index = Array.FindIndex(channelsSupported, w => w.Equals(channelName, StringComparison.InvariantCultureIgnoreCase));
                ps.AddProductGroupParameterDefault(prod.Id, channel.Id, par.Id, defaultValues[index]);

            }
        }
        /// <summary>
        /// Unlike the channel mapping, asset rows (102 to 111) go to each existing _D0, _S1 and _D1
        /// group without checking channelsSupported. When a cell holds several values, the
        /// channel's position in channelsSupported still picks the value.
        /// </summary>
        private void _MapAssetParameters(int column, string[] channelsSupported, List<Group> groupList, List<Parameter> parameterList, Product prod, string groupName)
        {
            // D0 Group
            var D0Group = groupList.Where(grp => grp.Name == groupName + "_D0").FirstOrDefault();
            // S1 Group
            var S1Group = groupList.Where(grp => grp.Name == groupName + "_S1").FirstOrDefault();
            // D1 Group
            var D1Group = groupList.Where(grp => grp.Name == groupName + "_D1").FirstOrDefault();

            // Asset parameters
            for (int i = Asset_Start_Row; i < Asset_End_Row; i++)
            {
                if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                {
                    string defaultValue = _mainDataSet.Tables[0].Rows[i][column].ToString();
                    string[] defaultValues = defaultValue.Split(',');
                    for (int j = 0; j < defaultValues.Length; j++)
                    {
                        defaultValues[j] = defaultValues[j].Trim();
                    }
                    string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();


                    // Check Shared Parmameter
                    bool isShared = Convert.ToBoolean(_mainDataSet.Tables[0].Rows[i][3].ToString());

                    var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                       && p.IsAsset == true && p.IsShared == isShared && p.Id > 155).FirstOrDefault();

                    int paramOrder = 0;
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                        paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                    if (par != null)
                    {

                        if (D0Group != null)
                        {
                            _MapAsset("D0", D0Group, channelsSupported, defaultValues, prod, par, paramOrder);
                        }
                        if (S1Group != null)
                        {
                            _MapAsset("S1", S1Group, channelsSupported, defaultValues, prod, par, paramOrder);
                        }
                        if (D1Group != null)
                        {
                            _MapAsset("D1", D1Group, channelsSupported, defaultValues, prod, par, paramOrder);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Rows 51 to 55 go to the three User Override groups. Each group is used only when
        /// switchSupported holds its exact heading: "Switch 1", "Switch A" or "Switch B". The cell
        /// text is stored whole, without splitting, as the default for every switch group it is
        /// linked to.
        /// </summary>
        private void _MapUserOverrideParameters(int column, string[] switchSupported, List<Group> groupList, List<Parameter> parameterList, Product prod, string groupName)
        {
            // User Override S1 Group
            var S1Group = groupList.Where(grp => grp.Name == groupName + "_User Override S1").FirstOrDefault();
            // User Override SA Group
            var SAGroup = groupList.Where(grp => grp.Name == groupName + "_User Override SA").FirstOrDefault();
            // User Override SB Group
            var SBGroup = groupList.Where(grp => grp.Name == groupName + "_User Override SB").FirstOrDefault();


            // User Override Parameters
            for (int i = Override_Start_Row; i < Override_End_Row; i++)
            {
                if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                {
                    string defaultValue = _mainDataSet.Tables[0].Rows[i][column].ToString();

                    string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();

                    var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                       && p.IsAsset == false && p.Id > 155).FirstOrDefault();

                    int paramOrder = 0;
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                        paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                    if (par != null)
                    {
                        if (S1Group != null && switchSupported.Contains("Switch 1"))
                        {
                            gs.AddGroupParameter(par.Id, S1Group.Id, paramOrder);
                            ps.AddProductGroupParameterDefault(prod.Id, S1Group.Id, par.Id, defaultValue);
                        }
                        if (SAGroup != null && switchSupported.Contains("Switch A"))
                        {
                            gs.AddGroupParameter(par.Id, SAGroup.Id, paramOrder);
                            ps.AddProductGroupParameterDefault(prod.Id, SAGroup.Id, par.Id, defaultValue);
                        }
                        if (SBGroup != null && switchSupported.Contains("Switch B"))
                        {
                            gs.AddGroupParameter(par.Id, SBGroup.Id, paramOrder);
                            ps.AddProductGroupParameterDefault(prod.Id, SBGroup.Id, par.Id, defaultValue);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Links filled rows 113 to 123 to the product's _Summary group and stores no default. The
        /// name is column 0 and column 2 joined by "|", the same form that _ImportParameters gives
        /// type 8 parameters. The order is read from column 22, not column 2.
        /// </summary>
        private void _MapSummaryParameters(int column, List<Group> groupList, List<Parameter> parameterList, string groupName)
        {
            // Summary  Group
            var grp = groupList.Where(g => g.Name == groupName + "_Summary").FirstOrDefault();
            if (grp != null)
            {
                // Summary Parameters
                for (int i = SummaryParameter_Start_Row; i < SummaryParameter_End_Row; i++)
                {
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                    {
                        string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString() + "|" + _mainDataSet.Tables[0].Rows[i][2].ToString();

                        var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                           && p.IsAsset == false && p.Id > 155).FirstOrDefault();

                        int paramOrder = 0;
                        if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][22].ToString()))
                            paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][22].ToString());

                        if (par != null)
                        {
                            gs.AddGroupParameter(par.Id, grp.Id, paramOrder);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rows 125 to 137 are linked to the _Debug group by plain name, ordered by column 2. No
        /// default value is stored.
        /// </summary>
        private void _MapDebugParameters(int column, List<Group> groupList, List<Parameter> parameterList, string groupName)
        {
            // Debug  Group
            var grp = groupList.Where(g => g.Name == groupName + "_Debug").FirstOrDefault();
            if (grp != null)
            {
                // Debug Parameters
                for (int i = Debug_Start_Row; i < Debug_End_Row; i++)
                {
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                    {

                        string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString();

                        var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                           && p.IsAsset == false && p.Id > 155).FirstOrDefault();

                        int paramOrder = 0;
                        if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                            paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                        if (par != null)
                        {
                            gs.AddGroupParameter(par.Id, grp.Id, paramOrder);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rows 139 to 145 go to the _Hidden group. The name joins columns 0 and 2 with "|",
        /// matching type 10 in _ImportParameters. Column 2 also supplies the order, so it must hold
        /// an integer or be empty, or Convert.ToInt32 throws.
        /// </summary>
        private void _MapDateTimeParameters(int column, List<Group> groupList, List<Parameter> parameterList, string groupName)
        {
            // Hidden  Group
            var grp = groupList.Where(g => g.Name == groupName + "_Hidden").FirstOrDefault();
            if (grp != null)
            {
                // DateTime Parameters
                for (int i = DateTime_Start_Row; i < DateTime_End_Row; i++)
                {
                    if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][column].ToString()))
                    {
                        string paramName = _mainDataSet.Tables[0].Rows[i][0].ToString() + "|" + _mainDataSet.Tables[0].Rows[i][2].ToString();

                        var par = parameterList.Where(p => p.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase)
                                           && p.IsAsset == false && p.Id > 155).FirstOrDefault();

                        int paramOrder = 0;
                        if (!string.IsNullOrEmpty(_mainDataSet.Tables[0].Rows[i][2].ToString()))
                            paramOrder = Convert.ToInt32(_mainDataSet.Tables[0].Rows[i][2].ToString());

                        if (par != null)
                        {
                            gs.AddGroupParameter(par.Id, grp.Id, paramOrder);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads every group, parameter and product once and reuses these lists for all products,
        /// so everything the earlier steps created must already be saved before this runs.
        /// </summary>
        private void MapProductParameters()
        {
            LocalizationDataService lds = new LocalizationDataService();

            // Get all groups from DB
            var groupList = db.Groups.Select(g => g).ToList();
            // Get all parameters from DB
            var parameterList = db.Parameters.Select(g => g).ToList();

            // Get all products from DB
            var productsFromDb = db.Products.Select(p => p).ToList();

            // The N/A type is the type among ids above 79 whose ExcelId equals
            // ChannelSpecific_Start_Row (57). The same lookup gives range parameters their second
            // type in _ImportParameters. Without such a type, NAParameterTypeId stays -1.
            var parameterType = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == ChannelSpecific_Start_Row).FirstOrDefault();
            int NAParameterTypeId = -1;
            if (parameterType != null)
            {
                NAParameterTypeId = parameterType.Id;
            }
            for (int l = PROD_START_COLUMN; l < PROD_END_COLUMN; l++)
            {
                // Get Channels Supported & Switch Supported List
                string[] channelsSupported = _mainDataSet.Tables[0].Rows[0][l].ToString().Split(',');
                // Row 0 holds the channel list of a column and row 50 its switch list. Both are
                // read once per column and shared by the up to four products in that column.
                // Entries are split on commas but not trimmed, so they must be written with no
                // spaces after the commas.
                string[] switchSupported = _mainDataSet.Tables[0].Rows[50][l].ToString().Split(',');


                for (int r = PROD_START_ROW; r < PROD_END_ROW; r++)
                {
                    if (!string.IsNullOrWhiteSpace(_mainDataSet.Tables[0].Rows[(r)][l].ToString()))
                    {
                        // Get Product Groups
                        string groupName = _mainDataSet.Tables[0].Rows[(r)][l].ToString().Trim();
                        // The trimmed cell text is both the product name and the prefix of its
                        // group names, the same trimmed name under which ImportProducts and
                        // AddGroups created them.
                        var prod = productsFromDb.Where(p => p.Name == groupName).FirstOrDefault();

                        // Map product parameters
                        _MapProductWideParameters(l, groupList, parameterList, prod, groupName);
                        // Every mapping method reads the same column l, so a product's defaults
                        // all come from its own column of the sheet.
                        _MapChannelParameters(l, channelsSupported, groupList, parameterList, prod, groupName, NAParameterTypeId);
                        _MapAssetParameters(l, channelsSupported, groupList, parameterList, prod, groupName);
                        _MapSceneParameters(l, groupList, parameterList, prod, groupName);
                        _MapUserOverrideParameters(l, switchSupported, groupList, parameterList, prod, groupName);
                        // Summary, debug and date-time mapping take no product, because they only
                        // link parameters to the product's groups and store no defaults.
                        _MapSummaryParameters(l, groupList, parameterList, groupName);
                        _MapDebugParameters(l, groupList, parameterList, groupName);
                        _MapDateTimeParameters(l, groupList, parameterList, groupName);
                    }
                }
            }
        }
        #endregion

        #region Import DB and Excel Data


        /// <summary>
        /// This method Imports all the parameters from the excel sheet to DB
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="paramType"></param>
        private void _ImportParameters(DataSet dataSet, ExcelParameterType paramType)
        {

            // Every row in the block creates two localization entries, a heading and a help text.
            // This happens even when the row has no parameter type and so creates no parameter.
            DataTable table = dataSet.Tables[0];
            for (int rC = paramType.RowStartIndex; rC < paramType.RowEndIndex; rC++)
            {
                // Add localization Data for Heading
                LocalizationData ldata = new LocalizationData()
                {
                    CreatedBy = _mainViewModel.CurrentUser.Id,
                    English = dataSet.Tables[0].Rows[(rC)][0].ToString(),
                    German = string.Empty
                };
                int hId = -1;
                hId = lds.Add(ldata);

                // Use the column after the product columns as help text when it is filled, otherwise the heading text
                string _headerText = dataSet.Tables[0].Rows[(rC)][0].ToString();
                if (!string.IsNullOrEmpty(System.Convert.ToString(dataSet.Tables[0].Rows[(rC)][PROD_END_COLUMN])))
                    _headerText = System.Convert.ToString(dataSet.Tables[0].Rows[(rC)][PROD_END_COLUMN]);

                // Add localization Data for HelpText
                LocalizationData hldata = new LocalizationData()
                {
                    CreatedBy = _mainViewModel.CurrentUser.Id,
                    English = _headerText,
                    German = string.Empty
                };
                int HlId = -1;
                HlId = lds.Add(hldata);

                // Column 6 holds the ExcelId of a type from the Parameter Type sheet. A row with
                // an empty cell, or whose id matches no type above 79, adds no parameter.
                if (!string.IsNullOrEmpty(table.Rows[rC][ParameterTypeColumn].ToString()))
                {
                    int excelId = Convert.ToInt32(table.Rows[rC][ParameterTypeColumn]);
                    var PT = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == excelId).FirstOrDefault();

                    bool isRangeType = false;
                    // Column 3 marks a range row, and an empty cell means the row is not a range.
                    // For asset rows (type 47), the same column is read again as the shared flag.
                    if (!string.IsNullOrEmpty(System.Convert.ToString(table.Rows[(rC)][3])))
                    {
                        isRangeType = System.Convert.ToBoolean(table.Rows[(rC)][3]);
                    }
                    // if range type fetch the actual TalriVan Type
                    ParameterType ExORPT = null;
                    if (isRangeType)
                    {
                        ExORPT = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == ChannelSpecific_Start_Row).FirstOrDefault();
                    }
                    if (PT != null)
                    {
                        int Id = PT.Id;

                        // Access Level
                        int accessLevelId = 0;
                        // The access level is matched by the name in column 4, and an unknown name
                        // leaves the id at 0.
                        string accessibilityLevelName = dataSet.Tables[0].Rows[(rC)][AccessibilityLevelColumn].ToString();
                        var accessibilityLevel = db.AccessibilityLevels.Where(a => a.Name == accessibilityLevelName).FirstOrDefault();
                        if (accessibilityLevel != null)
                            accessLevelId = accessibilityLevel.Id;

                        bool isAsset = false;
                        bool isShared = false;
                        if (paramType.ParameterType == 47)
                        {
                            isAsset = true;
                            isShared = Convert.ToBoolean(dataSet.Tables[0].Rows[rC][3].ToString());
                        }

                        string prmName = "";
                        // Summary (8) and date-time (10) rows are named from columns 0 and 2
                        // joined by "|", because _MapSummaryParameters and _MapDateTimeParameters
                        // search for that form. All other rows use column 0 alone.
                        if (paramType.ParameterType == 8 || paramType.ParameterType == 10)
                            prmName = dataSet.Tables[0].Rows[(rC)][0].ToString() + "|" + dataSet.Tables[0].Rows[(rC)][2].ToString();
                        else
                            prmName = dataSet.Tables[0].Rows[(rC)][0].ToString();
                        // Menu id 1, empty offsets and zero EE addresses are the same for every
                        // parameter imported here. UniqueName comes from column 5.
                        Parameter parameter = new Parameter()
                        {
                            CreatedBy = _mainViewModel.CurrentUser.Id,
                            Name = prmName,
                            HeadingLocalizationDataId = hId,
                            HelpTextLocalizationDataId = HlId,
                            MenuId = 1,
                            Offset_A = string.Empty,
                            Offset_B = string.Empty,
                            EEAddress_A = 0,
                            EEAddress_B = 0,
                            ParameterTypeId = Id,
                            IsActive = true,
                            AccessibilityLevelId = accessLevelId,
                            CreatedDate = DateTime.Now,
                            IsAsset = isAsset,
                            IsShared = isShared,
                            UniqueName = dataSet.Tables[0].Rows[(rC)][UniqueNameColumn].ToString()
                        };
                        db.Parameters.Add(parameter);
                        db.SaveChanges();

                        // Add Range Type Parameters also
                        if (isRangeType)
                        {
                            // For a range row, the same parameter object is given the type found
                            // for ExcelId 57, when that type exists, and is passed to Add and
                            // SaveChanges again. _MapChannelParameters tells the two apart through
                            // NAParameterTypeId.
                            if (ExORPT != null)
                                parameter.ParameterTypeId = ExORPT.Id;
                            db.Parameters.Add(parameter);
                            db.SaveChanges();

                        }

                        // Store Power up ID.
                        if (excelId == Scene_Start_Row)
                        {
                            // A row whose type ExcelId equals Scene_Start_Row (42) is treated as
                            // the power up parameter, and its type id is kept. When a type with
                            // ExcelId 59 exists, the same object is renamed with "_Duplicate",
                            // given that type and saved again. This produces the name the S1 and
                            // D1 mapping looks for.
                            _powerUpParameterType = Id;
                            // Add the duplicate power up parameter
                            var pPT = db.ParameterTypes.Where(pt => pt.Id > 79 && pt.ExcelId == 59).FirstOrDefault();
                            if (pPT != null)
                            {
                                _powerUp_DuplicateParameterType = pPT.Id;
                                parameter.Name = parameter.Name + "_Duplicate";
                                parameter.ParameterTypeId = pPT.Id;
                                db.Parameters.Add(parameter);
                                db.SaveChanges();
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Creates the product's sixteen groups, each named as the product name plus a label.
        /// Product P gets "P_D0" and "P_Scene 1", and the mapping methods find the groups by
        /// exactly these names.
        /// </summary>
        private void AddGroups(Product product, int columnNumber)
        {
            // The three arrays run in parallel: position i gives the name suffix, the header and
            // the group type id of one group, so they must keep the same length and order.
            string[] groupLabels = new string[] { "_D0", "_D1", "_S1", "_PWP", "_Scene 1", "_Scene 2", "_Scene 3", "_Scene 4", "_Scene 5", "_Scene 6", "_User Override S1", "_User Override SA", "_User Override SB", "_Summary", "_Debug", "_Hidden" };
            string[] groupHeading = new string[] { "D0", "D1", "S1", "Product Wide Parameter", "Scene 1", "Scene 2", "Scene 3", "Scene 4", "Scene 5", "Scene 6", "Switch 1", "Switch A", "Switch B", "Summary", "Debug", "Hidden" };
            int[] groupTypeArray = new int[] { 8, 8, 8, 7, 10, 10, 10, 10, 10, 10, 12, 12, 12, 11, 14, 16 };
            int index = 0;

            // Headers are compared with this list exactly, so row 0 must name channels as "D0",
            // "D1" or "S1".
            string[] channelSupported = _mainDataSet.Tables[0].Rows[0][columnNumber].ToString().Split(',');
            // The switch list for group creation is read from row 50, the row above the override
            // block, as in MapProductParameters. The groups created here and the switch list used
            // in mapping must agree for override parameters to be linked.
            string[] switchSupported = _mainDataSet.Tables[0].Rows[50][columnNumber].ToString().Split(',');//Switch  A,B,1
            foreach (var gName in groupLabels)
            {
                Group gGroup = new Group();
                gGroup.Name = product.Name + gName;
                gGroup.Header = groupHeading[index];
                gGroup.GroupTypeId = groupTypeArray[index];
                gGroup.AdditionalData = string.Empty;
                gGroup.IsActive = true;
                bool flg = channelSupported.Contains(groupHeading[index]);


                bool flg2 = switchSupported.Contains(groupHeading[index]);
                if (index > 9 && index < 13 && flg2)
                {
                    // Positions 10 to 12 are the three switch groups. Each is created only when
                    // its header, such as "Switch A", appears in the switch list.
                    gs.Add(gGroup);
                }

                // Channel groups (positions 0–2) are added only for channels listed in row 0.
                // Every other group from position 3 on is added for every product.
                if ((index < 3 && flg) || (index > 2 && (index < 10 || index > 12)))
                {
                    gs.Add(gGroup);
                }
                index++;

                // Each group is then looked up by name in the database. When it is found, the
                // product is linked to it with order 0, and a memory map configuration with id 1
                // is added for that group.
                var group = db.Groups.Where(g => g.Name == gGroup.Name).FirstOrDefault();
                if (group != null)
                {
                    if ((index < 3 && flg) || (index > 2))
                    {
                        _ps.AddProductGroup(product.Id, group.Id, 0);
                        _memoryMapService.AddMemoryMapConfigurations(1,"", group.Id.ToString());
                    }
                }
            }
        }
        #endregion

        #endregion Private Methods

        /// <summary>
        /// Describes one block of the Parameter Defaults sheet: rows from RowStartIndex up to, but
        /// not including, RowEndIndex, plus the type code that _ImportParameters branches on.
        /// </summary>
        private class ExcelParameterType
        {
            public int RowStartIndex;
            public int RowEndIndex;
            public int ParameterType;
        }

    }

}
