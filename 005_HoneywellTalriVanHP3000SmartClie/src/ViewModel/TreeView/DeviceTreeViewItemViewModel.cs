/*
 * Represents one device node under the root and, while it is being built, fills its children with
 * one leaf node per log file in that device's download folder. The serial number picks the folder,
 * not the display name, so a device shown under a friendly name still reads the folder named after
 * its serial.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
using System;
using System.IO;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class DeviceTreeViewItemViewModel : TreeViewItemViewModel
    {
        private String _serialNumber;


        public DeviceTreeViewItemViewModel(MainViewModelBase mainViewModel, TreeViewItemViewModel parent,String name, String serialNUmber,Guid id)
            : base(mainViewModel, parent, true,id)
        {
            this._name = name;
            _serialNumber = serialNUmber;
            
            LoadLogFiles();
        }


        public override string Name { get { return this._name; } }
        public string SerialNumber
        {
            get { return this._serialNumber; }
        }

        private void LoadLogFiles()
        {
            // For serial ABC123 this gives <download center>\Devices\ABC123\NGLogs\; the folder is
            // created when it is missing, so on first run the listing below finds it empty and the
            // device gets no children.
            string fileLocation = AppConstants.AppDataDownloadCenterLocation + @"\Devices\" + SerialNumber + @"\NGLogs\";

            if (!Directory.Exists(fileLocation))
                Directory.CreateDirectory(fileLocation);
               


            

            DirectoryInfo directoryInfo = new DirectoryInfo(fileLocation);

            var result = directoryInfo.GetFiles("*.log");
            for (int i = 0; i < result.Length; i++)
            {

                // Each log node gets a fresh Guid, so the same file has a different id on every
                // run.
                LogFileTreeViewItemViewModel logFileTreeViewItemViewModel = new LogFileTreeViewItemViewModel(_mainViewModel, this, result[i].Name, Guid.NewGuid());

                AddChild(logFileTreeViewItemViewModel);
            }


        }

    }
}
