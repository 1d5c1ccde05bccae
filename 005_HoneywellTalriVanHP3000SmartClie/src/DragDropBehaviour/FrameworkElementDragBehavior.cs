/*
 * Tracks the left button from a press on the element to its release or the mouse leaving, and
 * turns a leave with the button held into a WPF drag of the DataContext.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    /// <summary>
    /// Starts dragging the element's IDragable DataContext when the mouse leaves the element with
    /// the left button still down. The data is stored under the source's DataType.
    /// </summary>
    public class FrameworkElementDragBehavior : Behavior<FrameworkElement>
    {
        private bool isMouseClicked;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp -= AssociatedObject_MouseLeftButtonUp;
            AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
            base.OnDetaching();
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Set only by a press on this element, so a button held down from elsewhere starts no
            // drag.
            isMouseClicked = true;
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isMouseClicked = false;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            // The flag proves the press began here; LeftButton catches a release made outside the
            // element, which never reaches MouseLeftButtonUp.
            if (isMouseClicked && e.LeftButton == MouseButtonState.Pressed)
            {
                IDragable dragObject = AssociatedObject.DataContext as IDragable;
                // A DataContext that is not IDragable ends the gesture without a drag.
                if (dragObject != null)
                {
                    DataObject data = new DataObject();
                    data.SetData(dragObject.DataType, AssociatedObject.DataContext);
                    // DoDragDrop returns only when the drop or cancel ends.
                    DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
                }
            }
            // Reset after every leave, so each drag needs a fresh press on the element.
            isMouseClicked = false;
        }
    }
}
