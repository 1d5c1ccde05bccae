namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.ObjectModel;
    using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
    using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;

    /// <summary>
    /// Project editor tab: the products that can be configured, and the building whose floors
    /// they are dragged onto.
    /// </summary>
    public class ProjectEditorViewModel : TabViewModelBase
    {
        public ProjectEditorViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_project editor";
            ActionItems.Clear();
            ConfiguredProductListViewModel = new ConfiguredProductListViewModel(mainViewModel);
            foreach (var product in mainViewModel.DatabaseCache.ProductList)
            {
                ConfiguredProductListViewModel.ProductList.Add(new ConfiguredProductViewModel
                {
                    Name = product.Name,
                    ProductId = product.Id,
                    ProductCategoryId = product.ProductCategoryId ?? 0
                });
            }
            Buildings = new ObservableCollection<TreeViewItemViewModel> { mainViewModel.BuildingViewModel };
        }

        public ConfiguredProductListViewModel ConfiguredProductListViewModel { get; private set; }

        /// <summary>
        /// The roots of the project tree: the building of the main view model.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Buildings { get; private set; }
    }
}
