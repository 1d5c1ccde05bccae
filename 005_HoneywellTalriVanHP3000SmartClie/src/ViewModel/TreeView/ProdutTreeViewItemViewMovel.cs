/*
 * A product node that holds only a display name; it is built with no parent, so expanding it does
 * not expand the floor that holds it.
 */
using System;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class ProdutTreeViewItemViewMovel : TreeViewItemViewModel
    {
        public ProdutTreeViewItemViewMovel(MainViewModelBase mainViewModel, String name, Guid id)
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
    }
}
