/*
 * Makes an ItemsControl a drop target that inserts dropped data at the position under the pointer.
 * DragEnter and DragOver share one handler, which works out insertIndex from the item containers
 * and moves the insert marker. Drop does not recompute the position: it passes the last
 * insertIndex to the IDropable context. Accepts refreshes the dataType field on every call, and
 * Drop relies on that. The adorner manager is created on the first accepted drag event and cleared
 * on leave, on drop, and whenever the pointer is over no item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interactivity;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    /// <summary>
    /// Lets an ItemsControl whose DataContext is IDropable take dropped data of its DataType at a
    /// position: a ListBoxAdorner marks the item above or below which the data would go, and the
    /// target's Drop gets that index (-1 below the last item).
    /// </summary>
    public class ListBoxDropBehavior : Behavior<ItemsControl>
    {
        private Type dataType;
        private ListBoxAdornerManager insertAdornerManager;
        private int insertIndex = -1;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.AllowDrop = true;
            // DragEnter is routed to the DragOver handler, so the effect and the marker are set as
            // soon as the drag comes in, not only on the first move.
            AssociatedObject.DragEnter += AssociatedObject_DragOver;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DragEnter -= AssociatedObject_DragOver;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave;
            AssociatedObject.Drop -= AssociatedObject_Drop;
            base.OnDetaching();
        }

        private bool Accepts(DragEventArgs e)
        {
            IDropable dropObject = AssociatedObject.DataContext as IDropable;
            dataType = dropObject == null ? null : dropObject.DataType;
            return dataType != null && e.Data.GetDataPresent(dataType);
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            // For data that is refused, the handler returns before touching insertIndex or the
            // marker.
            if (!Accepts(e))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            e.Effects = DragDropEffects.Move;
            // Built once from the control's adorner layer and reused by later drags.
            if (insertAdornerManager == null)
                insertAdornerManager = new ListBoxAdornerManager(AdornerLayer.GetAdornerLayer(AssociatedObject));
            // Reset on every move. A pointer in a gap between items, or below the last item,
            // leaves -1, which Drop passes on.
            insertIndex = -1;
            for (int i = 0; i < AssociatedObject.Items.Count; i++)
            {
                // An item with no generated container, such as one virtualized out of view, comes
                // back null and is skipped.
                UIElement item = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                if (item == null)
                    continue;
                // The position is relative to this item, so a Y value from 0 up to (but not
                // including) its height means the pointer is over it.
                Point position = e.GetPosition(item);
                if (position.Y >= 0 && position.Y < item.RenderSize.Height)
                {
                    // Example: for an item 40 px high at index 3, a pointer at Y 12 is in the
                    // upper half, which gives insertIndex 3 (before it). At Y 30 it gives 4 (after
                    // it). The loop stops at the first item that contains the pointer.
                    bool isAboveElement = position.Y < item.RenderSize.Height / 2;
                    insertIndex = isAboveElement ? i : i + 1;
                    insertAdornerManager.Update(item, isAboveElement);
                    break;
                }
            }
            // With no item under the pointer, the marker is removed instead of being left on the
            // last item it marked.
            if (insertIndex < 0)
                insertAdornerManager.Clear();
            e.Handled = true;
        }

        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            if (insertAdornerManager != null)
                insertAdornerManager.Clear();
            e.Handled = true;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (Accepts(e))
            {
                // dataType was set by Accepts just above. The index passed to Drop is whatever the
                // last DragEnter or DragOver left, with -1 when the pointer was over no item.
                object data = e.Data.GetData(dataType);
                ((IDropable)AssociatedObject.DataContext).Drop(data, insertIndex);
            }
            if (insertAdornerManager != null)
                insertAdornerManager.Clear();
            e.Handled = true;
        }
    }
}
