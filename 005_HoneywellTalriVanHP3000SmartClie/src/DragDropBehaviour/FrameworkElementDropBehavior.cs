/*
 * Makes a FrameworkElement a drop target that hands dragged data to the IDropable in its
 * DataContext. OnAttached hooks four drag events and OnDetaching unhooks the same four, and every
 * handler marks its event handled. The enter, over and drop handlers all call Accepts, which also
 * refreshes the dataType field; Drop depends on that to read the data. The adorner is built on the
 * first accepted DragEnter and reused after that: Update shows it, and Remove clears it on leave
 * or drop.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    /// <summary>
    /// Lets an element whose DataContext is IDropable (a floor) take dropped data of its DataType:
    /// the target's Drop gets the data, then the source's Remove. The element is marked with a
    /// FrameworkElementAdorner while such data is dragged over it.
    /// </summary>
    public class FrameworkElementDropBehavior : Behavior<FrameworkElement>
    {
        private Type dataType;
        private FrameworkElementAdorner adorner;

        protected override void OnAttached()
        {
            base.OnAttached();
            // WPF raises none of the drag events below for this element unless AllowDrop is true.
            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DragEnter -= AssociatedObject_DragEnter;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave;
            AssociatedObject.Drop -= AssociatedObject_Drop;
            base.OnDetaching();
        }

        /// <summary>
        /// Reads the DataContext again on every call, so a context swapped during a drag is picked
        /// up. dataType ends up null when the context is not IDropable or has no DataType, and then
        /// nothing is accepted. Otherwise the data must be present in exactly that format.
        /// </summary>
        private bool Accepts(DragEventArgs e)
        {
            IDropable dropObject = AssociatedObject.DataContext as IDropable;
            dataType = dropObject == null ? null : dropObject.DataType;
            return dataType != null && e.Data.GetDataPresent(dataType);
        }

        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            if (Accepts(e))
            {
                // Created once per behavior and kept, so repeated drags reuse the same adorner
                // instance.
                if (adorner == null)
                    adorner = new FrameworkElementAdorner(AssociatedObject);
                adorner.Update();
            }
            e.Handled = true;
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            // Runs on each pointer move during the drag and sets the drag effect: Move for data of
            // the accepted type, None for anything else.
            e.Effects = Accepts(e) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            if (adorner != null)
                adorner.Remove();
            e.Handled = true;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (Accepts(e))
            {
                // Accepts in the condition above has just set dataType, so GetData reads the same
                // format that was checked.
                object data = e.Data.GetData(dataType);
                ((IDropable)AssociatedObject.DataContext).Drop(data);
                // The source is asked to remove the item only when the dropped object is itself
                // IDragable. The target's Drop runs first, so the item is added before it leaves
                // its source.
                IDragable source = data as IDragable;
                if (source != null)
                    source.Remove(data);
            }
            // Cleared whether or not the drop was accepted, so the marker does not stay on the
            // element after the drop.
            if (adorner != null)
                adorner.Remove();
            e.Handled = true;
        }
    }
}
