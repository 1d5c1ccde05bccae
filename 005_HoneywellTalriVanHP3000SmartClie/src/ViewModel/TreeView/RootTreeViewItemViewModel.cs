/*
 * Builds the device list under the root node from the device folders in the download center,
 * naming each device from Devices.xml when a matching entry exists. All of this runs in the
 * constructor: it scans the folders, reads and deserializes the XML, and creates each device node.
 * Each device node in turn lists that device's log files and may create folders on disk.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class RootTreeViewItemViewModel : TreeViewItemViewModel
    {


        public RootTreeViewItemViewModel(MainViewModelBase mainViewModel, TreeViewItemViewModel parent, string name, Guid id) : base(mainViewModel, parent, true, id)
        {
            this._name = name;

            _LoadDevices();
        }

        public override string Name
        {
            get
            {
                return this._name;
            }
        }


        private void _LoadDevices()
        {
            List<String> listDevices = new List<string>();

            // Each subfolder of Devices counts as one device, and its folder name is taken as its
            // serial number.
            String devicesFolder = AppConstants.AppDataDownloadCenterLocation + @"\Devices";


            if (!Directory.Exists(devicesFolder))
                Directory.CreateDirectory(devicesFolder);


            DirectoryInfo directoryInfo = new DirectoryInfo(devicesFolder);
            
            var devicesinAppData = directoryInfo.GetDirectories();


            // The XML file is optional; without it every device is shown under its folder name.
            String devicesFile = AppConstants.AppDataDownloadCenterLocation + @"\Devices.xml";

            USBCommunication.Devices devices = null;
            if (File.Exists(devicesFile))
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(USBCommunication.Devices));
                // If the file cannot be parsed, Deserialize throws and the exception leaves the
                // constructor, with the file closed.
                using (System.IO.TextReader reader = new StreamReader(AppConstants.AppDataDownloadCenterLocation + @"\Devices.xml"))
                {
                    devices = serializer.Deserialize(reader) as USBCommunication.Devices;
                }
            }

            for (int i = 0; i < devicesinAppData.Length; i++)
            {
                String deviceName = String.Empty;

                // Naming rule, traced: a folder ABC123 matched by an entry named Lab unit shows
                // Lab unit. If the matching entry has an empty name, it shows its serial. With no
                // match, or no file, it shows ABC123.
                if (devices != null)
                {
                    USBCommunication.Device selectedDevice = null;

                    foreach (var item in devices.DevceList)
                    {
                        var serialNumber = item.SerialNumber;
                        // The first entry whose serial equals the folder name wins; the comparison
                        // is ordinal and case-sensitive, so abc123 does not match ABC123.
                        if (serialNumber == devicesinAppData[i].Name)
                        {
                            selectedDevice = item;
                            break;
                        }
                    }

                    if (selectedDevice != null)
                    {
                        if (String.IsNullOrEmpty(selectedDevice.Name))
                            deviceName = selectedDevice.SerialNumber;
                        else
                            deviceName = selectedDevice.Name;


                    }
                    else
                    {
                        deviceName = devicesinAppData[i].Name;
                    }
                }
                else
                {
                    deviceName = devicesinAppData[i].Name;
                }

                // The folder name is passed as the serial whatever name is displayed, so the
                // device node finds its log folder.
                DeviceTreeViewItemViewModel deviceTreeViewItemViewModel = new DeviceTreeViewItemViewModel(_mainViewModel, this, deviceName,
                  devicesinAppData[i].Name, Guid.NewGuid());

                AddChild(deviceTreeViewItemViewModel);
            }
        }
    }
}
