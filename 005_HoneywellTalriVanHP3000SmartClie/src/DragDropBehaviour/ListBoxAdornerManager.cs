/*
 * Keeps at most one ListBoxAdorner shown on a given adorner layer and replaces it when the target
 * element or edge changes.
 */
using System.Windows;
using System.Windows.Documents;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    class ListBoxAdornerManager
    {
        private AdornerLayer adornerLayer;
        /// <summary>
        /// Clear sets this, so the next Update always builds a fresh adorner, even for the same
        /// element and edge.
        /// </summary>
        private bool shouldCreateNewAdorner = false;
        ListBoxAdorner adorner;

        internal ListBoxAdornerManager(AdornerLayer layer)
        {
            adornerLayer = layer;
        }

        internal void Update(UIElement adornedElement, bool isAboveElement)
        {
            // A repeated call with the same element and edge, and no Clear since the last one,
            // returns early, so hovering over one spot does not rebuild the adorner.
            if (adorner != null && shouldCreateNewAdorner == false)
            {
                //If the adorner is already present, dont' do anything
                if ((adorner.AdornedElement == adornedElement) &&
                    (adorner.IsAboveElement == isAboveElement))
                    return;
            }
            //Remove the existing Adorner and redraw it at new positon
            Clear();
            adorner = new ListBoxAdorner(adornedElement, adornerLayer);
            adorner.IsAboveElement = isAboveElement;
            adorner.Update();
            shouldCreateNewAdorner = false;
        }

        internal void Clear()
        {
            if (adorner != null)
            {
                adorner.Remove();
                shouldCreateNewAdorner = true;
            }
        }
    }
}
