/*
 * Compares the project folder names under a PC projects directory with those under a device
 * projects directory and builds one row per name for display. ProjectFileTransfer is the row: it
 * holds the name on each side, whether both sides have it, and two opposite Visibility values that
 * let the view show either a synced or a needs-sync marker. ProjectFileTransferViewModel fills its
 * two name lists from the file system and merges them into the row list when constructed, then
 * exposes that list; its OK command closes the view it was given.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using QuickSetProSC.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;

// ReSharper disable CheckNamespace

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// One row of the comparison; the view model sets IsEqual and both Visibility values together,
    /// so exactly one of SyncedVisibility and NeedsSyncVisibility is Visible.
    /// </summary>
    public class ProjectFileTransfer : ViewModelBase
    {
        private string _pcProjectFile;
        private string _deviceProjectFile;
        private bool _isEqual;

        private Visibility _syncedVisibility;
        private Visibility _needsSyncVisibility;

        public Visibility SyncedVisibility
        {
            get { return _syncedVisibility; }
            set {
                // Returns early on an unchanged value so bindings are not notified when nothing
                // changed.
                if (value == _syncedVisibility) return;
                _syncedVisibility = value;
                RaisePropertyChanged("SyncedVisibility");
            }
        }

        public Visibility NeedsSyncVisibility
        {
            get { return _needsSyncVisibility; }
            set {
                if (value == _needsSyncVisibility) return;
                _needsSyncVisibility = value;
                RaisePropertyChanged("NeedsSyncVisibility");
            }
        }

        /// <summary>
        /// Unlike the other properties, the two name properties raise no change notification; they
        /// are assigned in GetProjectFileTransferData before the row is added to the list, and a
        /// name missing on one side leaves that side's property null.
        /// </summary>
        public string PcProjectFile
        {
            get { return _pcProjectFile; }
            set { _pcProjectFile = value; }
        }
        public string DeviceProjectFile
        {
            get { return _deviceProjectFile; }
            set { _deviceProjectFile = value; }
        }

        public bool IsEqual
        {
            get { return _isEqual; }
            // Notifies on every assignment, even when the value is unchanged.
            set {
                _isEqual = value;
                RaisePropertyChanged("IsEqual");
            }
        }
    }
    public class ProjectFileTransferViewModel : ViewModelBase
    {
        private RelayCommand _okCommand;
        private ProjectFileTransferView _dataView;
        public RelayCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(OK_Click);
                }
                return _okCommand;
            }
        }

        /// <summary>
        /// Names of subfolders found on each side; the Contains checks keep each name once, so a
        /// repeated scan adds only names not already listed.
        /// </summary>
        private List<string> _pcDirectoryList = new List<string>();
        private List<string> _deviceDirectoryList = new List<string>();
        // ReSharper disable once InconsistentNaming
        private List<ProjectFileTransfer> _projectFileTransferList = new List<ProjectFileTransfer>();

        public ProjectFileTransferViewModel()
        {
        }
        public ProjectFileTransferViewModel(MainViewModel mainViewModel, ProjectFileTransferView dataView)
        {
            _dataView = dataView;
            GetProjectFileTransferData();
        }
        /// <summary>
        /// Scans only the immediate subfolders of the fixed PC projects path;
        /// DirectoryInfo.GetDirectories throws if that path does not exist, which makes the
        /// constructor fail.
        /// </summary>
        private List<string> GetAllPCDirectories()
        {
            var directory = new DirectoryInfo("C:\\HP3000\\PC\\Data\\Projects");
            var directoriesInDirectory = directory.GetDirectories();
            foreach (var dir in directoriesInDirectory)
            {
                if (!_pcDirectoryList.Contains(dir.Name)) _pcDirectoryList.Add(dir.Name);
            }
            return _pcDirectoryList;
        }
        private List<string> GetAllDeviceDirectories() 
        {
            var directory = new DirectoryInfo("C:\\HP3000\\Device\\Data\\Projects");
            var directoriesInDirectory = directory.GetDirectories();
            foreach (var dir in directoriesInDirectory)
            {
                if (!_deviceDirectoryList.Contains(dir.Name)) _deviceDirectoryList.Add(dir.Name);
            }
            return _deviceDirectoryList;
        }
        /// <summary>
        /// Closes the view passed to the two-argument constructor.
        /// </summary>
        private void OK_Click()
        {
            _dataView.Close();
        }

        /// <summary>
        /// Builds rows in two passes: first one per PC name, marked synced if the device has the
        /// same name, then one per device-only name. Names match by exact, case-sensitive string
        /// equality. Example: PC {A, B} and device {B, C} give A (needs sync, PC name only), B
        /// (synced, both names set), C (needs sync, device name only), in that order. Rows are
        /// appended to the field list, which is returned and also exposed through
        /// ProjectFileTransferDataList.
        /// </summary>
        public List<ProjectFileTransfer> GetProjectFileTransferData()
        {
            GetAllPCDirectories();
            GetAllDeviceDirectories();
            foreach (var s in _pcDirectoryList)
            {
                var projFile = new ProjectFileTransfer();
                if (_deviceDirectoryList.Contains(s))
                {
                    projFile.PcProjectFile = s;
                    projFile.DeviceProjectFile = s;
                    projFile.IsEqual = true;
                    projFile.NeedsSyncVisibility = Visibility.Collapsed;
                    projFile.SyncedVisibility = Visibility.Visible;
                }
                else
                {
                    projFile.PcProjectFile = s;
                    projFile.IsEqual = false;
                    projFile.NeedsSyncVisibility = Visibility.Visible;
                    projFile.SyncedVisibility = Visibility.Collapsed;
                }
                _projectFileTransferList.Add(projFile);
            }
            // Names present on both sides were already added as synced rows in the first pass, so
            // only device-only names are added here.
            foreach (var s in _deviceDirectoryList)
            {
                if (!_pcDirectoryList.Contains(s))
                {
                    var projFile = new ProjectFileTransfer();
                    projFile.DeviceProjectFile = s;
                        projFile.NeedsSyncVisibility = Visibility.Visible;
                        projFile.SyncedVisibility = Visibility.Collapsed;
                        projFile.IsEqual = false;
                    _projectFileTransferList.Add(projFile);
                }
            }
            return _projectFileTransferList;
        }

        public List<ProjectFileTransfer> ProjectFileTransferDataList
        {
            get { return _projectFileTransferList; }
        }
    }
}
