namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Group tab: lists the groups, opens the details dialog to add or edit one and deletes the
    /// selected one.
    /// </summary>
    public class GroupViewModel : TabViewModelBase
    {
        private readonly IGroupService _groupService;
        private ObservableCollection<GroupDetail> _groupList;
        private GroupDetail _selectedGroup;

        public GroupViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_groups";
            _groupService = new GroupService();
            GroupList = new ObservableCollection<GroupDetail>(_groupService.GetAllGroups());
        }

        public ObservableCollection<GroupDetail> GroupList
        {
            get { return _groupList; }
            set
            {
                _groupList = value;
                RaisePropertyChanged("GroupList");
            }
        }

        public GroupDetail SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                if (_selectedGroup == value) return;
                _selectedGroup = value;
                RaisePropertyChanged("SelectedGroup");
            }
        }

        public override void AddNew()
        {
            base.AddNew();
            // The dialog maps a new group from the selected one, so a new group starts from none.
            SelectedGroup = null;
            _ShowDetailsView(false);
        }

        public override void EditSelected()
        {
            if (SelectedGroup != null)
                _ShowDetailsView(true);
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        public override void ShowDetails()
        {
            EditSelected();
        }

        public override void DeleteSelected()
        {
            if (SelectedGroup != null)
            {
                _groupService.Delete(SelectedGroup);
                GroupList = new ObservableCollection<GroupDetail>(_groupService.GetAllGroups());
            }
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        /// <summary>
        /// The dialog reads IsInEditMode, SelectedGroup and GroupList; the list is reloaded once
        /// it closes.
        /// </summary>
        private void _ShowDetailsView(bool isEdit)
        {
            IsInEditMode = isEdit;
            GroupDetailsView groupDetailsView = new GroupDetailsView();
            GroupDetailsViewModel groupDetailsViewModel = new GroupDetailsViewModel(MainViewModel, groupDetailsView, this);
            groupDetailsView.DataContext = groupDetailsViewModel;
            groupDetailsView.Owner = (Window)MainViewModel.Window;
            groupDetailsView.ShowDialog();
            GroupList = new ObservableCollection<GroupDetail>(_groupService.GetAllGroups());
        }
    }
}
