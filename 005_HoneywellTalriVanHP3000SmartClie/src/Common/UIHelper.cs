/*
 * Finds the item container under a point in an ItemsControl, and tests whether a point lies in the
 * upper half of an element.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    internal static class UIHelper
    {
        internal static UIElement GetUIElement(
            ItemsControl container,
            Point position)
        {

            UIElement element = container.InputHitTest(position) as UIElement;

            if (element != null)
            {
                // Walks up the visual parents until ItemFromContainer recognises an item container
                // instead of returning UnsetValue, and returns null if none is found.
                for (; element != null; element = VisualTreeHelper.GetParent(element) as UIElement)
                {
                    object o = container.ItemContainerGenerator.ItemFromContainer(element);

                    if (o != DependencyProperty.UnsetValue)
                    {
                        return element;
                    }
                }
            }

            return null;
        }

       
        internal static bool IsPositionAboveElement(UIElement i, Point relativePosition)
        {
           // With an ActualHeight of 40, a Y of 15 gives true and a Y of 20 gives false.
           if (relativePosition.Y < ((FrameworkElement)i).ActualHeight / 2)
                return true;
            else
                return false;
        }
    }
}
