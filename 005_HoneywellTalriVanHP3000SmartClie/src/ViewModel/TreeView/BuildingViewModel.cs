/*
 * Backs a top-level building node in the tree and offers a command that opens the floor setup
 * window as a modal dialog over the main window. The node is built with no parent, so expanding it
 * never expands anything above it.
 */
using Honeywell.TalriVan.HP3000SmartClient.Views;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class BuildingViewModel : TreeViewItemViewModel
    {
        #region QuickSetUpCommand
        /// <summary>
        /// Created the first time QuickSetupCommand is read and reused after that, so every binding
        /// gets the same instance.
        /// </summary>
        private RelayCommand _quickSetupCommand;
        public RelayCommand QuickSetupCommand
        {
            get
            {
                return _quickSetupCommand
                    ?? (_quickSetupCommand = new RelayCommand(QuickSetupCommand_Click));
            }
        }
        #endregion


        public BuildingViewModel(MainViewModel mainViewModel, String name, Guid id)
            : base(mainViewModel, null, true, id)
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

        private void QuickSetupCommand_Click()
        {
           
            FloorSetupView floorSetupView = new FloorSetupView();

            FloorSetupViewModel floorSetupViewModel = new FloorSetupViewModel(_mainViewModel, floorSetupView);
            floorSetupView.DataContext = floorSetupViewModel;


            // The cast throws InvalidCastException unless the main view model's Window is a WPF
            // Window; ShowDialog then blocks here until the floor setup window closes.
            floorSetupView.Owner = (Window)_mainViewModel.Window;
            floorSetupView.ShowDialog();
            
            
        }
    }
}
