/*
 * Represents a floor node that accepts dropped configured products and turns each one into a
 * product child node.
 */
using Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class FloorViewModel : TreeViewItemViewModel,IDropable
    {
        public FloorViewModel(MainViewModelBase mainViewModel, String name,Guid id)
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

            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Names ConfiguredProductViewModel as the payload type this node takes through IDropable.
        /// </summary>
        Type IDropable.DataType
        {
            get
            {
                return typeof(ConfiguredProductViewModel);
            }
        }

        /// <summary>
        /// Any other payload, or null, is ignored. The index is not used, so the new product node
        /// goes after the existing children, and the floor then expands to show it. The product
        /// node gets a new Guid and no parent.
        /// </summary>
        void IDropable.Drop(object data, int index)
        {
            var configuredProduct = data as ConfiguredProductViewModel;

            if(configuredProduct != null)
            {
                this.Children.Add(new ProdutTreeViewItemViewMovel(_mainViewModel, configuredProduct.Name, Guid.NewGuid()));
                this.IsExpanded = true;
            }
        }
    }
}
