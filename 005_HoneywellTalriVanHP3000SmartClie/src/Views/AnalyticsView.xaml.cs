/*
 * Shows a downloaded device log in a window: it parses a .log file, writes a CSV copy beside it,
 * fills bound summary text and plots each channel the product supports on a chart. Every path that
 * loads a log ends in PlotLog, which rebuilds the log types, summary properties, CSV file and
 * chart series on each call. The paths are the constructor, the device tree, the log list and the
 * open-file dialog. The window is its own DataContext, so XAML bindings reach these properties
 * directly, and each property setter announces changes through RaisePropertyChanged. Log paths are
 * built from the download-center folder, then Devices, a device folder name, NGLogs and the log
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Navigation;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Formatter;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using Button = System.Windows.Controls.Button;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using Point = System.Windows.Point;
using StackPanel = System.Windows.Controls.StackPanel;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for AnalyticsView.xaml
    /// </summary>
    public partial class AnalyticsView : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Each command is created on the first read of its property and cached here, so every
        /// later read returns the same instance.
        /// </summary>
        protected RelayCommand _escapeCommand;
        protected RelayCommand _OpenCsvCommand;
        protected RelayCommand _helpCommand;
        protected RelayCommand _cancelCommand;

        /// <summary>
        /// Supplies the application name, the connection state and the connected device name, and
        /// is passed on to the log converter and the help window.
        /// </summary>
        private MainViewModelBase _mainViewModel;
        /// <summary>
        /// Names of the .log files in the selected device's folder, cleared and refilled by
        /// OnSelectedDeviceChange.
        /// </summary>
        private ObservableCollection<string> _logFiles;
        /// <summary>
        /// Tree roots; the constructor adds a single "Devices" node.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _rootItems;
        /// <summary>
        /// Label providers for the two-state axes; the properties below expose them and raise
        /// change notification when they are replaced.
        /// </summary>
        public CustomLabelProvider _presenseAxisLabelFormatter;
        public CustomLabelProvider _switchAxisLabelFormatter;

        private List<string> _devices;
        /// <summary>
        /// Device folder name that OnSelectedDeviceChange and the SelectedLogFile setter use to
        /// build log paths.
        /// </summary>
        private string _selectedDevice;
        /// <summary>
        /// Header summary strings that PlotLog fills from the parsed log header.
        /// </summary>
        private string _poweredFor;
        private string _resetEvents;
        private string _logInterval;

        /// <summary>
        /// Per-channel statistics for D0, D1 and S1. PlotLog sets the on-time values from the
        /// header, and it sets the other four of each channel to "NA" when the header version is
        /// not 2.
        /// </summary>
        private string _d0OnTime;
        private string _d0OccupiedTime;
        private string _d0ArcPower;
        private string _d0RecueEvents;
        private string _d0WalkthroughEvents;

        private string _d1OnTime;
        private string _d1OccupiedTime;
        private string _d1ArcPower;
        private string _d1RecueEvents;
        private string _d1WalkthroughEvents;

        private string _s1OnTime;
        private string _s1OccupiedTime;
        private string _s1ArcPower;
        private string _s1RecueEvents;
        private string _s1WalkthroughEvents;

        /// <summary>
        /// Formatted times of the earliest and latest record, set by PlotLog only when the log has
        /// records.
        /// </summary>
        private string _fromDate;
        private string _toDate;
        /// <summary>
        /// Most recently parsed log; PlotLog replaces it on each call.
        /// </summary>
        private NGLogFile _logFile;
        /// <summary>
        /// Full path of the plotted log, while _logfilename holds only its file name.
        /// </summary>
        private string _filename;
        private string _logfilename;
        /// <summary>
        /// Selectable log types, rebuilt from the product's supported logs on each plot.
        /// </summary>
        private SelectionList<string> _logTypes;
        /// <summary>
        /// Path of the CSV written next to the log, which OpenCSVCommand opens.
        /// </summary>
        private string _csvFileName;
        /// <summary>
        /// Collapsed until PlotLog has written a CSV, then visible.
        /// </summary>
        private Visibility _openCSVVisibility;
        private string _selectedLogFile;
        private string _productName;
        private string _totalTime;

        public RelayCommand OpenCSVCommand
        {
            get
            {
                if (_OpenCsvCommand == null)
                {
                    _OpenCsvCommand = new RelayCommand(On_OpenCSVCommand);
                }
                return _OpenCsvCommand;
            }
        }
        public RelayCommand HelpCommand
        {
            get
            {
                if (_helpCommand == null)
                {
                    _helpCommand = new RelayCommand(On_HelpCommand);
                }
                return _helpCommand;
            }
        }

        /// <summary>
        /// Opens the help window modally and owned by this window; ShowDialog does not return until
        /// the help window closes.
        /// </summary>
        private void On_HelpCommand()
        {
            AnalyticsHelpView helpView = new AnalyticsHelpView(_mainViewModel);
            helpView.Owner = this;
            helpView.ShowDialog();          
        }

        /// <summary>
        /// Passing a file path to Process.Start opens it with the program associated with its
        /// extension. CSVFileName is set only once PlotLog has converted a log, and
        /// OpenCSVVisibility stays collapsed until then.
        /// </summary>
        private void On_OpenCSVCommand()
        {
           
            Process.Start(CSVFileName);
        }

        /// <summary>
        /// Cancel and Escape are separate command instances, and both run Cancel_Click.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(Cancel_Click);
                }
                return _cancelCommand;
            }

        }
        public RelayCommand EscapeCommand
        {
            get
            {
                if (_escapeCommand == null)
                {
                    _escapeCommand = new RelayCommand(Cancel_Click);
                }
                return _escapeCommand;
            }
        }


        /// <summary>
        /// Appends a suffix to the main view model's name, so a name "X" becomes "X - Log Viewer".
        /// </summary>
        public string AppName
        {
            get { return _mainViewModel.AppName + " - Log Viewer"; }
        }

        /// <summary>
        /// Because the method is virtual, a derived window can change what both the Cancel and
        /// Escape commands do.
        /// </summary>
        public virtual void Cancel_Click()
        {
            Close();
        }

        public ObservableCollection<TreeViewItemViewModel> RootItems
        {
            get { return _rootItems; }
        }

        public CustomLabelProvider SwitchAxisLabelFormatter
        {
            get { return _switchAxisLabelFormatter; }
            set
            {
                _switchAxisLabelFormatter = value;
                RaisePropertyChanged("SwitchAxisLabelFormatter");
            }
        }

        public CustomLabelProvider PresenseAxisLabelFormatter
        {
            get { return _presenseAxisLabelFormatter; }
            set
            {
                _presenseAxisLabelFormatter = value;
                RaisePropertyChanged("PresenseAxisLabelFormatter");
            }
        }

        public AnalyticsView(MainViewModelBase mainViewModel)
        {
            // The window is set as its own DataContext before InitializeComponent, so bindings
            // created while the XAML loads resolve against this object.
            this.DataContext = this;
            _mainViewModel = mainViewModel;
            // RootItems holds the root before InitializeComponent runs, so the tree view finds the
            // "Devices" node as soon as it binds.
            _rootItems = new ObservableCollection<TreeViewItemViewModel>();
            RootTreeViewItemViewModel root = new RootTreeViewItemViewModel(_mainViewModel, null, "Devices", Guid.NewGuid());
            _rootItems.Add(root);
            root.IsExpanded = true;
            // The Open CSV option stays hidden until a log has been converted.
            OpenCSVVisibility = Visibility.Collapsed;
            InitializeComponent();

            

            // Records whether the connected device's log was plotted, so the fallback below runs
            // only when it was not.
            bool PlotExecuted = false;

            // Each axis gets two labels, one for each state of its two-state series.
            string[] _switchAxisLabels = { "Idle", "Active" };
            SwitchAxisLabelFormatter = new CustomLabelProvider(_switchAxisLabels);
            string[] _presenceAxisLabels = { "Vacant", "Occupied" };            
            PresenseAxisLabelFormatter = new CustomLabelProvider(_presenceAxisLabels);



            // The search runs only when HasDummyChild is false and the root has children.
            if (!root.HasDummyChild && root.Children.Count > 0)
            {

                // With a device connected, the tree entry whose name equals the connected device
                // name is preferred. That entry is expanded, and its first child log is selected
                // and plotted.
                if (mainViewModel.IsDeviceConnected == true)
                {
                    string deviceName = mainViewModel.DeviceName;
                    foreach (DeviceTreeViewItemViewModel child in root.Children)
                    {
                        if (child.Name.Equals(deviceName))
                        {
                            if (!child.HasDummyChild && child.Children.Count > 0)
                            {
                                child.IsExpanded = true;
                                child.Children[0].IsSelected = true;
                                // With serial "ABC" and first log "x.log", the path is the
                                // download-center folder followed by \Devices\ABC\NGLogs\x.log.
                                // PlotLog does nothing if that file does not exist.
                                string logFolder = AppConstants.AppDataDownloadCenterLocation + "\\Devices\\" +
                                                   child.SerialNumber + "\\NGLogs\\" + child.Children[0].Name;
                                PlotLog(logFolder);
                                PlotExecuted = true;
                            }
                        }
                    }
                }

                // The fallback takes the first device, in tree order, that has children, and the
                // break stops after one plot.
                if (!PlotExecuted)
                {
                    foreach (DeviceTreeViewItemViewModel child in root.Children)
                    {
                        if (!child.HasDummyChild && child.Children.Count > 0)
                        {
                            child.IsExpanded = true;
                            child.Children[0].IsSelected = true;
                            string logFolder = AppConstants.AppDataDownloadCenterLocation + "\\Devices\\" +
                                               child.SerialNumber + "\\NGLogs\\" + child.Children[0].Name;
                            PlotLog(logFolder);
                            break;
                        }
                    }

                }
            }
        }



        public List<String> Devices
        {
            get { return _devices; }
        }

        /// <summary>
        /// A new device name reloads the log list before the change is announced, and setting the
        /// same name does nothing.
        /// </summary>
        public string SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                if (_selectedDevice == value)
                    return;
                _selectedDevice = value;
                OnSelectedDeviceChange();
                RaisePropertyChanged("SelectedDevice");

            }
        }


        /// <summary>
        /// Builds the device's NGLogs folder path, creates the folder if it is missing so GetFiles
        /// has a folder to read, and lists the *.log file names. It then selects the first file,
        /// and the SelectedLogFile setter plots it. With an empty folder the list stays empty, the
        /// selection is unchanged and the chart keeps the previous log.
        /// </summary>
        private void OnSelectedDeviceChange()
        {
            string logDir = AppConstants.AppDataDownloadCenterLocation + "\\Devices\\" + _selectedDevice + "\\NGLogs\\";
            _logFiles.Clear();
            if (!Directory.Exists(logDir))
                Directory.CreateDirectory(logDir);
            DirectoryInfo info = new DirectoryInfo(logDir);
            FileInfo[] files = info.GetFiles("*.log");
            for (int fileCount = 0; fileCount < files.Length; fileCount++)
            {
                _logFiles.Add(files[fileCount].Name);
            }

            if (_logFiles.Count > 0)
            {
                // Assigning the property plots the file; if the name equals the current selection,
                // the setter's equality check skips the replot.
                SelectedLogFile = _logFiles[0];
            }

            // LogFiles has no setter, so the list's consumers are told to re-read it here.
            RaisePropertyChanged("LogFiles");
        }

        /// <summary>
        /// Like the other summary properties, the setter ignores an unchanged value and raises
        /// PropertyChanged only on a real change.
        /// </summary>
        public string PoweredFor
        {
            get { return _poweredFor; }
            set
            {
                if (_poweredFor == value)
                    return;
                _poweredFor = value;
                RaisePropertyChanged("PoweredFor");
            }
        }
        public string ResetEvents
        {
            get { return _resetEvents; }
            set
            {
                if (_resetEvents == value)
                    return;
                _resetEvents = value;
                RaisePropertyChanged("ResetEvents");
            }
        }
        public string LogInterval
        {
            get { return _logInterval; }
            set
            {
                if (_logInterval == value)
                    return;
                _logInterval = value;
                RaisePropertyChanged("LogInterval");
            }
        }

        public string D0OnTime
        {
            get { return _d0OnTime; }
            set
            {
                if (_d0OnTime == value)
                    return;
                _d0OnTime = value;
                RaisePropertyChanged("D0OnTime");
            }
        }
        public string D0OccupiedTime
        {
            get { return _d0OccupiedTime; }
            set
            {
                if (_d0OccupiedTime == value)
                    return;
                _d0OccupiedTime = value;
                RaisePropertyChanged("D0OccupiedTime");
            }
        }
        public string D0ArcPower
        {
            get { return _d0ArcPower; }
            set
            {
                if (_d0ArcPower == value)
                    return;
                _d0ArcPower = value;
                RaisePropertyChanged("D0ArcPower");
            }
        }
        public string D0RecueEvents
        {
            get { return _d0RecueEvents; }
            set
            {
                if (_d0RecueEvents == value)
                    return;
                _d0RecueEvents = value;
                RaisePropertyChanged("D0RecueEvents");
            }
        }
        public string D0WalkthroughEvents
        {
            get { return _d0WalkthroughEvents; }
            set
            {
                if (_d0WalkthroughEvents == value)
                    return;
                _d0WalkthroughEvents = value;
                RaisePropertyChanged("D0WalkthroughEvents");
            }
        }


        public string D1OnTime
        {
            get { return _d1OnTime; }
            set
            {
                if (_d1OnTime == value)
                    return;
                _d1OnTime = value;
                RaisePropertyChanged("D1OnTime");
            }
        }
        public string D1OccupiedTime
        {
            get { return _d1OccupiedTime; }
            set
            {
                if (_d1OccupiedTime == value)
                    return;
                _d1OccupiedTime = value;
                RaisePropertyChanged("D1OccupiedTime");
            }
        }

        public string D1ArcPower
        {
            get { return _d1ArcPower; }
            set
            {
                if (_d1ArcPower == value)
                    return;
                _d1ArcPower = value;
                RaisePropertyChanged("D1ArcPower");
            }
        }

        public string D1RecueEvents
        {
            get { return _d1RecueEvents; }
            set
            {
                if (_d1RecueEvents == value)
                    return;
                _d1RecueEvents = value;
                RaisePropertyChanged("D1RecueEvents");
            }
        }

        public string D1WalkthroughEvents
        {
            get { return _d1WalkthroughEvents; }
            set
            {
                if (_d1WalkthroughEvents == value)
                    return;
                _d1WalkthroughEvents = value;
                RaisePropertyChanged("D1WalkthroughEvents");
            }
        }

        public string S1OnTime
        {
            get { return _s1OnTime; }
            set
            {
                if (_s1OnTime == value)
                    return;
                _s1OnTime = value;
                RaisePropertyChanged("S1OnTime");
            }
        }

        public string S1OccupiedTime
        {
            get { return _s1OccupiedTime; }
            set
            {
                if (_s1OccupiedTime == value)
                    return;
                _s1OccupiedTime = value;
                RaisePropertyChanged("S1OccupiedTime");
            }
        }

        public string S1ArcPower
        {
            get { return _s1ArcPower; }
            set
            {
                if (_s1ArcPower == value)
                    return;
                _s1ArcPower = value;
                RaisePropertyChanged("S1ArcPower");
            }
        }
        public string S1RecueEvents
        {
            get { return _s1RecueEvents; }
            set
            {
                if (_s1RecueEvents == value)
                    return;
                _s1RecueEvents = value;
                RaisePropertyChanged("S1RecueEvents");
            }
        }

        public string S1WalkthroughEvents
        {
            get { return _s1WalkthroughEvents; }
            set
            {
                if (_s1WalkthroughEvents == value)
                    return;
                _s1WalkthroughEvents = value;
                RaisePropertyChanged("S1WalkthroughEvents");
            }
        }

        public string FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate == value)
                    return;
                _fromDate = value;
                RaisePropertyChanged("FromDate");
            }
        }

        public string ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate == value)
                    return;
                _toDate = value;
                RaisePropertyChanged("ToDate");
            }
        }

        /// <summary>
        /// Converts and shows one log file. A path that does not exist changes nothing. Otherwise
        /// PlotLog parses the file, rebuilds LogTypes, writes the CSV and the summary properties,
        /// and replaces or clears each chart series. It then sets the date range and the visible X
        /// range from the record times.
        /// </summary>
        public void PlotLog(string logFile)
        {
            FileInfo logFileInfo = new FileInfo(logFile);
            if (logFileInfo.Exists)
            {
                // The names are set before parsing, so the header shows the file even when the
                // converter cannot parse it.
                FileName = logFile;
                LogFileName = logFileInfo.Name;
                LogConverter logConv = new LogConverter(_mainViewModel);
                // When the converter reports that it cannot parse files, the window closes instead
                // of plotting.
                if (!logConv.CanParseFile)
                {
                    // BeginInvoke queues Close to run after the current call returns, which
                    // matters when PlotLog is running inside the constructor.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            Close();
                        }));
                    return;
                }
                // Returns the parsed log whose LogForProduct, LogHeader and Records drive
                // everything below.
                _logFile = logConv.CSV_ExportLastLog(FileName);
                _logTypes = new SelectionList<string>();

                // Only the lux series is created up front; every other channel's series is created
                // only when that channel is present.
                var luxSeries = new XyDataSeries<DateTime, double> { SeriesName = "Lux" };

                // Parallel lists: DateTime gets one entry per record, and each channel list gets
                // one entry per record only when that channel is supported. Each list that is used
                // therefore lines up index for index with DateTime.
                var myData = new LuxSeries();
                myData.DateTime = new List<DateTime>();
                myData.LuxValue = new List<double>();
                myData.D0Value = new List<double>();
                myData.D1Value = new List<double>();
                myData.S1Value = new List<double>();
                myData.PresenseValue = new List<double>();
                myData.IRValue = new List<double>();
                myData.SwitchInputValue = new List<double>();

                // The product's supported log names, in product order, become the selectable log
                // types.
                for (int i = 0; i < _logFile.LogForProduct.SupportedLogs.Count; i++)
                {
                    _logTypes.AddItem(_logFile.LogForProduct.SupportedLogs[i]);
                }
                // LogTypes has no setter, so the change is announced after the field is replaced.
                RaisePropertyChanged("LogTypes");
                // The first supported log type, if any, is selected by default; an unrecognised
                // product has none.
                if (_logTypes.Count > 0)
                    _logTypes[0].IsSelected = true;

                // For example, ...\NGLogs\site.log becomes ...\NGLogs\site.csv.
                // StreamWriter(string) overwrites an existing file of that name.
                string csv = Path.ChangeExtension(FileName, ".csv");
                CSVFileName = csv;
                OpenCSVVisibility = Visibility.Visible;
                // The using block closes the file even if an exception is thrown partway through
                // writing.
                using (StreamWriter sw = new StreamWriter(csv))
                {
                    // The Contains checks on this copy decide which summary values, CSV columns
                    // and chart series are produced. The names must match exactly: "Lux",
                    // "Presence", "Switch Inputs", "IR Inputs", "D0", "D1" and "S1".
                    List<string> logCols = new List<string>();
                    for (int i = 0; i < _logFile.LogForProduct.SupportedLogs.Count; i++)
                    {
                        logCols.Add(_logFile.LogForProduct.SupportedLogs[i]);
                    }

                    // Collects the same on-time text as the CSV summary row and becomes TotalTime,
                    // for example "12 hrs   D0 On-Time: 8 hrs ".
                    StringBuilder logFooter = new StringBuilder();
                    sw.Write("Product Name:," + _logFile.LogForProduct.Name + sw.NewLine);
                    ProductName = _logFile.LogForProduct.Name;
                    // In u32totalTime, index 0 is the overall figure and indexes 1, 2 and 3 are
                    // D0, D1 and S1. Dividing by 60 * 60 turns the value into hours, so 7200 gives
                    // "2 hrs".
                    PoweredFor = (_logFile.LogHeader.u32totalTime[0] / (60 * 60)) + " hrs";
                    ResetEvents = _logFile.LogHeader.u8resetEvents.ToString();
                    // The slot period divided by 60 is shown in minutes, so 900 gives "15 mins".
                    LogInterval = (_logFile.LogHeader.u32SlotPeriod) / 60 + " mins";
                    logFooter.Append((_logFile.LogHeader.u32totalTime[0] / (60 * 60)).ToString() + " hrs ");
                    // Starts the CSV's second row; each present channel appends ",D0 On-Time:,8
                    // hrs " and so on to the same line.
                    sw.Write("Powered For:,"
                             + (_logFile.LogHeader.u32totalTime[0] / (60 * 60))
                             + " hrs ");


                    // A channel the product lacks shows "N/A" on screen and adds nothing to the
                    // CSV or the footer.
                    if (logCols.Contains("D0"))
                    {
                        D0OnTime = _logFile.LogHeader.u32totalTime[1] / (60 * 60) + " hrs";
                        sw.Write(",D0 On-Time:,"
                                 + _logFile.LogHeader.u32totalTime[1] / (60 * 60)
                                 + " hrs ");
                        logFooter.Append("  D0 On-Time: " + _logFile.LogHeader.u32totalTime[1] / (60 * 60) + " hrs ");
                    }
                    else
                    {
                        D0OnTime = "N/A";
                    }
                    if (logCols.Contains("D1"))
                    {
                        D1OnTime = _logFile.LogHeader.u32totalTime[2] / (60 * 60) + " hrs";
                        sw.Write(",D1 On-Time:,"
                                 + _logFile.LogHeader.u32totalTime[2] / (60 * 60)
                                 + " hrs ");
                        logFooter.Append("  D1 On-Time: " + _logFile.LogHeader.u32totalTime[2] / (60 * 60) + " hrs ");
                    }
                    else
                    {
                        D1OnTime = "N/A";
                    }
                    if (logCols.Contains("S1"))
                    {
                        S1OnTime = _logFile.LogHeader.u32totalTime[3] / (60 * 60) + " hrs";
                        sw.Write(",S1 On-Time:,"
                                 + _logFile.LogHeader.u32totalTime[3] / (60 * 60)
                                 + " hrs ");
                        logFooter.Append("  S1 On-Time: " + _logFile.LogHeader.u32totalTime[3] / (60 * 60) + " hrs ");
                    }
                    else
                    {
                        S1OnTime = "N/A";
                    }
                    TotalTime = logFooter.ToString();
                    // Ends the summary row; the column-header row follows.
                    sw.Write(sw.NewLine);
                    // The header row is Log Time, Reset, then each supported log name in product
                    // order, with every cell followed by a comma.
                    sw.Write("Log Time,");
                    sw.Write("Reset,");
                    for (int i = 0; i < _logFile.LogForProduct.SupportedLogs.Count; i++)
                    {
                        sw.Write(_logFile.LogForProduct.SupportedLogs[i] + ",");
                    }

                    sw.Write(sw.NewLine);
                    // Flushing here writes the summary and header rows to disk before any record
                    // is written.
                    sw.Flush();

                    // Each record becomes one CSV row and one point in each present channel's
                    // list. After the time and reset flag, values follow a fixed order: Lux,
                    // Presence, Switch Inputs, IR Inputs, D0, D1, S1, each written only when
                    // present.
                    for (int i = 0; i < _logFile.Records.Count; i++)
                    {

                        myData.DateTime.Add(_logFile.Records[i].TimeStamp);
                        // The timestamp is written with DateTime's default ToString, so its text
                        // follows the current culture.
                        sw.Write(_logFile.Records[i].TimeStamp + ",");
                        // The reset flag goes to the CSV only and is not plotted.
                        sw.Write(_logFile.Records[i].bPowerReset + ",");
                        if (logCols.Contains("Lux"))
                        {
                            myData.LuxValue.Add(_logFile.Records[i].Lux);
                            sw.Write(_logFile.Records[i].Lux + ",");
                        }
                        if (logCols.Contains("Presence"))
                        {
                            myData.PresenseValue.Add(_logFile.Records[i].bOccupancy);
                            sw.Write(_logFile.Records[i].bOccupancy + ",");
                        }


                        if (logCols.Contains("Switch Inputs"))
                        {
                            myData.SwitchInputValue.Add(_logFile.Records[i].bSwitch);
                            sw.Write(_logFile.Records[i].bSwitch + ",");
                        }

                        if (logCols.Contains("IR Inputs"))
                        {
                            myData.IRValue.Add(_logFile.Records[i].bIRcommand);
                            sw.Write(_logFile.Records[i].bIRcommand + ",");
                        }
                        if (logCols.Contains("D0"))
                        {
                            // 2.54 is a double literal, so 1 / 2.54 is a fraction and not integer
                            // division by zero. A raw level of 127 becomes 50 and 254 becomes 100.
                            double cDValueMeter = _logFile.Records[i].u8Level[0] * (1 / 2.54);
                            myData.D0Value.Add(cDValueMeter);
                            sw.Write(cDValueMeter + ",");
                        }
                        if (logCols.Contains("D1"))
                        {
                            double cDValueMeter = _logFile.Records[i].u8Level[1] * (1 / 2.54);
                            myData.D1Value.Add(cDValueMeter);
                            sw.Write(cDValueMeter + ",");
                        }
                        if (logCols.Contains("S1"))
                        {
                            // Maps the S1 level to a percentage: 3 gives 100, 2 gives 66, 1 gives
                            // 33, and any other value, including 0, leaves it at 0.
                            double s1Level = 0;

                            switch (_logFile.Records[i].bLevelS1)
                            {
                                case 3:
                                    s1Level = 100;
                                    break;
                                case 2:
                                    s1Level = 66;
                                    break;
                                case 1:
                                    s1Level = 33;
                                    break;
                            }
                            myData.S1Value.Add(s1Level);

                            sw.Write(s1Level + ",");
                        }
                        sw.Write(sw.NewLine);
                        // Each row is flushed as soon as it is complete, so rows already written
                        // stay in the file if a later record fails.
                        sw.Flush();
                    }

                    // For any header version other than 2, all twelve per-channel statistics show
                    // "NA".
                    if (_logFile.LogHeader.u8ver != 2)
                    {

                        D0OccupiedTime = "NA";
                        D0ArcPower = "NA";
                        D0RecueEvents = "NA";
                        D0WalkthroughEvents = "NA";
                        D1OccupiedTime = "NA";
                        D1ArcPower = "NA";
                        D1RecueEvents = "NA";
                        D1WalkthroughEvents = "NA";
                        S1OccupiedTime = "NA";
                        S1ArcPower = "NA";
                        S1RecueEvents = "NA";
                        S1WalkthroughEvents = "NA";
                    }

                    // A present channel gets its points appended to a series attached to the
                    // chart. For an absent channel, the series left from a previously plotted log
                    // is cleared and detached, so that log's curve is not shown.
                    if (logCols.Contains("Lux"))
                    {
                        luxSeries.Append(myData.DateTime, myData.LuxValue);
                        // luxSeriesLeft and the other series fields used below are chart series
                        // elements named in the XAML.
                        luxSeriesLeft.DataSeries = luxSeries;
                    }
                    else
                    {
                        if (luxSeriesLeft.DataSeries != null)
                        {
                            luxSeriesLeft.DataSeries.Clear();
                            luxSeriesLeft.DataSeries = null;
                        }
                    }

                    // Each remaining channel builds a new series object on every plot, so an
                    // earlier log's points are replaced rather than appended to. An absent channel
                    // has any earlier series cleared.
                    if (logCols.Contains("IR Inputs"))
                    {
                        var irSeries = new XyDataSeries<DateTime, double> { SeriesName = "IR" };
                        irSeries.Append(myData.DateTime, myData.IRValue);
                        IRSeries.DataSeries = irSeries;
                    }
                    else
                    {
                        if (IRSeries.DataSeries != null)
                        {
                            IRSeries.DataSeries.Clear();
                            IRSeries.DataSeries = null;
                        }
                    }

                    if (logCols.Contains("D0"))
                    {
                        var higherSeries = new XyDataSeries<DateTime, double> { SeriesName = "D0" };
                        higherSeries.Append(myData.DateTime, myData.D0Value);
                        D0SeriesRight.DataSeries = higherSeries;
                    }
                    else
                    {
                        if (D0SeriesRight.DataSeries != null)
                        {
                            D0SeriesRight.DataSeries.Clear();
                            D0SeriesRight.DataSeries = null;
                        }
                    }

                    if (logCols.Contains("D1"))
                    {
                        var higherSeries = new XyDataSeries<DateTime, double> { SeriesName = "D1" };
                        higherSeries.Append(myData.DateTime, myData.D1Value);
                        D1SeriesRight.DataSeries = higherSeries;
                    }
                    else
                    {
                        if (D1SeriesRight.DataSeries != null)
                        {
                            D1SeriesRight.DataSeries.Clear();
                        }
                    }

                    if (logCols.Contains("S1"))
                    {
                        var higherSeries = new XyDataSeries<DateTime, double> { SeriesName = "S1" };
                        higherSeries.Append(myData.DateTime, myData.S1Value);
                        S1SeriesRight.DataSeries = higherSeries;
                    }
                    else
                    {
                        if (S1SeriesRight.DataSeries != null)
                        {
                            S1SeriesRight.DataSeries.Clear();
                            S1SeriesRight.DataSeries = null;
                        }
                    }

                    if (logCols.Contains("Presence"))
                    {
                        var higherSeries = new XyDataSeries<DateTime, double> { SeriesName = "Presence" };
                        higherSeries.Append(myData.DateTime, myData.PresenseValue);
                        PresenseSeries.DataSeries = higherSeries;
                    }
                    else
                    {
                        if (PresenseSeries.DataSeries != null)
                        {
                            PresenseSeries.DataSeries.Clear();
                            PresenseSeries.DataSeries = null;
                        }
                    }

                    if (logCols.Contains("Switch Inputs"))
                    {
                        var higherSeries = new XyDataSeries<DateTime, double> { SeriesName = "Switch Inputs" };
                        higherSeries.Append(myData.DateTime, myData.SwitchInputValue);
                        SwitchInputSeries.DataSeries = higherSeries;
                    }
                    else
                    {
                        if (SwitchInputSeries.DataSeries != null)
                        {
                            SwitchInputSeries.DataSeries.Clear();
                            SwitchInputSeries.DataSeries = null;
                        }
                    }

                    // Max and Min need at least one record, so a log without records leaves the
                    // dates and the visible range as they were.
                    if (myData.DateTime.Count == 0)
                        return;
                    // Max and Min are used rather than the first and last entries, so the span is
                    // correct even if timestamps are out of order.
                    DateTime logEndDate = (myData.DateTime).Max();
                    DateTime logStartDate = (myData.DateTime).Min();

                    // The format gives an abbreviated month name, a two-digit day and a 24-hour
                    // time; the month name follows the current culture.
                    FromDate = logStartDate.ToString("MMM dd HH:mm");
                    ToDate = logEndDate.ToString("MMM dd HH:mm");
                    // The X axis opens on the final hour of the log, so a log ending at 14:30
                    // shows 13:30 to 14:30.
                    sciChart.XAxes[0].VisibleRange = new DateRange(logEndDate.AddHours(-1), logEndDate);
                }
            }
        }

        private void AnalyticsView_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds points on the line y = gradient * x + yIntercept, with x starting at 1. For
        /// example, gradient 2 and intercept 1 give (1, 3), (2, 5) and so on.
        /// </summary>
        public DoubleSeries GetStraightLine(double gradient, double yIntercept, int pointCount)
        {
            var doubleSeries = new DoubleSeries(pointCount);
            for (int i = 0; i <= pointCount; i++)
            {
                double x = i + 1;
                double y = (gradient * x) + yIntercept;
                doubleSeries.Add(new XYPoint() { X = x, Y = y });
            }
            return doubleSeries;
        }

        /// <summary>
        /// Full path of the plotted log; PlotLog derives the CSV path from it.
        /// </summary>
        public string FileName
        {
            get { return _filename; }
            set
            {
                if (_filename == value)
                    return;
                _filename = value;
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Since we have added the option to cut the log length, including the device name in "FileName" will break
        /// other code sections elsewhere in the app.  This new Prop is necessary as a databinding variable for the
        /// View Header (the file info textblock)
        /// </summary>
        public string LogFileName
        {
            get { return _logfilename; }
            set
            {
                if (_logfilename == value)
                    return;
                _logfilename = value;
                RaisePropertyChanged("LogFileName");
            }
        }

        public ObservableCollection<string> LogFiles
        {
            get { return _logFiles; }
        }

        /// <summary>
        /// PlotLog replaces the whole list and announces the change, since the property has no
        /// setter.
        /// </summary>
        public SelectionList<string> LogTypes
        {
            get { return _logTypes; }

        }

        public string CSVFileName
        {
            get
            {
                return _csvFileName;
            }
            set
            {
                if (_csvFileName == value)
                    return;
                _csvFileName = value;
                RaisePropertyChanged("CSVFileName");
            }
        }

        public Visibility OpenCSVVisibility
        {
            get { return _openCSVVisibility; }
            set
            {
                if (_openCSVVisibility == value)
                    return;
                _openCSVVisibility = value;
                RaisePropertyChanged("OpenCSVVisibility");
            }
        }

        /// <summary>
        /// Setting a new name plots &lt;download center&gt;\Devices\&lt;selected
        /// device&gt;\NGLogs\&lt;name&gt;. The change is announced before plotting, so bindings
        /// show the new selection even if PlotLog closes the window.
        /// </summary>
        public string SelectedLogFile
        {
            get { return _selectedLogFile; }
            set
            {
                if (_selectedLogFile == value)
                    return;
                _selectedLogFile = value;
                RaisePropertyChanged("SelectedLogFile");
                string logFolder = AppConstants.AppDataDownloadCenterLocation + "\\Devices\\" + _selectedDevice + "\\NGLogs\\" + SelectedLogFile;
                PlotLog(logFolder);
            }
        }
        public string ProductName
        {
            get { return _productName; }
            set
            {
                if (_productName == value)
                    return;
                _productName = value;
                RaisePropertyChanged("ProductName");
            }
        }
        /// <summary>
        /// Footer text built by PlotLog from the overall and per-channel on-times.
        /// </summary>
        public string TotalTime
        {
            get { return _totalTime; }
            set
            {
                if (_totalTime == value)
                    return;
                _totalTime = value;
                RaisePropertyChanged("TotalTime");
            }
        }

        /// <summary>
        /// Opens the link's absolute URI through the shell, and marking the event handled stops it
        /// routing any further.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// The filter limits the dialog to .log files. ShowDialog returns a nullable bool, and
        /// comparing it with true treats both false and null as cancelled, so nothing is plotted.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".log";
            openFileDialog.Filter = "Log Files(*.log)|*.log";
            var result = openFileDialog.ShowDialog();
            if (result == true)
            {
                PlotLog(openFileDialog.FileName);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check covers the case where nothing has subscribed yet, when the event field is
        /// null.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each click flips the log flyout between open and closed.
        /// </summary>
        private void ChooseLog_OnClick(object sender, RoutedEventArgs e)
        {
            LogFlyout.IsOpen = !LogFlyout.IsOpen;
        }

        /// <summary>
        /// Each read returns a new ActionCommand, and every one of these commands sets
        /// ChartModifier through SetModifier.
        /// </summary>
        public ActionCommand SetRolloverModifierCommand { get { return new ActionCommand(() => SetModifier(ModifierType.Rollover)); } }
        public ActionCommand SetCursorModifierCommand { get { return new ActionCommand(() => SetModifier(ModifierType.CrosshairsCursor)); } }
        public ActionCommand SetRubberBandZoomModifierCommand { get { return new ActionCommand(() => SetModifier(ModifierType.RubberBandZoom)); } }
        public ActionCommand SetZoomPanModifierCommand { get { return new ActionCommand(() => SetModifier(ModifierType.ZoomPan)); } }
        public ActionCommand SetNullModifierCommand { get { return new ActionCommand(() => SetModifier(ModifierType.Null)); } }
        public ActionCommand ResetZoomCommand { get { return new ActionCommand(ResetZoom); } }

        private void SetModifier(ModifierType modifierType)
        {
            ChartModifier = modifierType;
        }

        private void ResetZoom()
        {
        }
        private DoubleRange _xVisibleRange;
        private DoubleRange _yVisibleRange;
        private ModifierType _chartModifier;

        public DoubleRange XVisibleRange
        {
            get
            {
                return _xVisibleRange;
            }
            set
            {
                if (_xVisibleRange == value) return;
                _xVisibleRange = value;
                RaisePropertyChanged("XVisibleRange");
            }
        }

        public DoubleRange YVisibleRange
        {
            get
            {
                return _yVisibleRange;
            }
            set
            {
                if (_yVisibleRange == value) return;
                _yVisibleRange = value;
                RaisePropertyChanged("YVisibleRange");
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises notification. It also raises
        /// notification for the IsRolloverSelected and IsCursorSelected names, so anything bound to
        /// them re-reads.
        /// </summary>
        public ModifierType ChartModifier
        {
            get
            {
                return _chartModifier;
            }
            set
            {
                _chartModifier = value;
                RaisePropertyChanged("ChartModifier");
                RaisePropertyChanged("IsRolloverSelected");
                RaisePropertyChanged("IsCursorSelected");
            }
        }

        private void LogTreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            // Only log file items are plotted; selecting the root or a device item does nothing.
            // The parent is cast directly, so a log item whose parent is not a device item would
            // throw InvalidCastException.
            if (LogTreeView.SelectedItem is LogFileTreeViewItemViewModel)
            {
                LogFileTreeViewItemViewModel log = LogTreeView.SelectedItem as LogFileTreeViewItemViewModel;
                // The device folder is named by the parent device item's serial number.
                string logFolder = AppConstants.AppDataDownloadCenterLocation + "\\Devices\\" + ((DeviceTreeViewItemViewModel)log.Parent).SerialNumber + "\\NGLogs\\" + log.Name;
                PlotLog(logFolder);
            }
            
        }
    }
}
