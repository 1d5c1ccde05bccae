/*
 * Shows the OEM list. Add, edit and details all go through one modal dialog, while delete goes
 * straight to the OEM service. After each change OEMList is reloaded from the service, replacing
 * the list object so the bound view refreshes.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// OEM tab: lists the OEMs, opens the details dialog to add or edit one and deletes the
    /// selected one.
    /// </summary>
    public class OEMViewModel : TabViewModelBase
    {
        private readonly IOEMService _oemService;
        private List<OEMDetail> _oemList;
        private OEMDetail _selectedOEM;

        public OEMViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_oem";
            _oemService = new OEMService();
            OEMList = _oemService.GetAllOEMs();
        }

        public List<OEMDetail> OEMList
        {
            get { return _oemList; }
            set
            {
                _oemList = value;
                RaisePropertyChanged("OEMList");
            }
        }

        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                // Skips the notification when the same object is chosen again.
                if (_selectedOEM == value) return;
                _selectedOEM = value;
                RaisePropertyChanged("SelectedOEM");
            }
        }

        public override void AddNew()
        {
            base.AddNew();
            // Opens the same dialog as editing, only with the edit flag off.
            _ShowDetailsView(false);
        }

        public override void EditSelected()
        {
            if (SelectedOEM != null)
                _ShowDetailsView(true);
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        public override void ShowDetails()
        {
            // Details has no read-only form here: it opens the edit dialog, with the same check
            // for a selection.
            EditSelected();
        }

        public override void DeleteSelected()
        {
            if (SelectedOEM != null)
            {
                // The whole selected object goes to the service; the reload then replaces OEMList
                // with fresh objects.
                _oemService.Delete(SelectedOEM);
                OEMList = _oemService.GetAllOEMs();
            }
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        /// <summary>
        /// The dialog reads IsInEditMode and SelectedOEM; the list is reloaded once it closes.
        /// </summary>
        private void _ShowDetailsView(bool isEdit)
        {
            // Set before the dialog view model is built, so the flag is already in place when that
            // view model is created.
            IsInEditMode = isEdit;
            OEMDetailsView oemDetailsView = new OEMDetailsView();
            OEMDetailsViewModel oemDetailsViewModel = new OEMDetailsViewModel(MainViewModel, oemDetailsView, this);
            oemDetailsView.DataContext = oemDetailsViewModel;
            oemDetailsView.Owner = (Window)MainViewModel.Window;
            // The reload below runs whether the dialog was confirmed or cancelled.
            oemDetailsView.ShowDialog();
            OEMList = _oemService.GetAllOEMs();
        }
    }
}
