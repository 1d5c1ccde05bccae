/*
 * A leaf node that shows one log file name under its device node; because the device is its
 * parent, expanding it also expands the device and every node above it.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class LogFileTreeViewItemViewModel : TreeViewItemViewModel
    {
        public LogFileTreeViewItemViewModel(MainViewModelBase mainViewModel, TreeViewItemViewModel parent, string name, Guid id) : base(mainViewModel, parent, true, id)
        {
            this._name = name;
        }

        public override string Name
        {
            get
            {
                return this._name;
            }
        }
    }
}
