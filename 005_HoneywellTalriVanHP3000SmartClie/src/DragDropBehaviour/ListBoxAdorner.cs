/*
 * Marks a drop position by drawing two half-transparent red circles on either the top or the
 * bottom edge of the target element. It joins the layer handed in by its creator at construction.
 * IsAboveElement picks the edge and is read on every render. Update shows the adorner, and Remove
 * hides it and takes it out of the layer.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    class ListBoxAdorner : Adorner
    {
        AdornerLayer adornerLayer;

        public bool IsAboveElement { get; set; }

        public ListBoxAdorner(UIElement adornedElement, AdornerLayer adornerLayer) : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            this.adornerLayer.Add(this);
        }

        internal void Update()
        {
            adornerLayer.Update(AdornedElement);
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the adorner and takes it out of the layer.
        /// </summary>
        public void Remove()
        {
            Visibility = Visibility.Hidden;
            adornerLayer.Remove(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            double width = AdornedElement.DesiredSize.Width;
            double height = AdornedElement.DesiredSize.Height;
            Rect renderRect = new Rect(AdornedElement.DesiredSize);

            var brush = new SolidColorBrush(Colors.Red);
            brush.Opacity = 0.5;
            var pen = new Pen(new SolidColorBrush(Colors.White), 1.5);
            double radius = 5;
            // With radius 5 and a 200x30 element, true gives centres (0,0) and (200,0), and false
            // gives (0,30) and (200,30).
            if (IsAboveElement)
            {
                drawingContext.DrawEllipse(brush, pen, renderRect.TopLeft, radius, radius);
                drawingContext.DrawEllipse(brush, pen, renderRect.TopRight, radius, radius);
            }
            else
            {
                drawingContext.DrawEllipse(brush, pen, renderRect.BottomLeft, radius, radius);
                drawingContext.DrawEllipse(brush, pen, renderRect.BottomRight, radius, radius);
            }
        }
    }
}
