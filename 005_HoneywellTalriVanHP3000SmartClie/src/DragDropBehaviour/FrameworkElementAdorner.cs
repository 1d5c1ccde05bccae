/*
 * Draws a half-transparent marker circle on each of the four corners of an element, in that
 * element's adorner layer. The constructor finds the layer and adds the adorner at once; Update
 * redraws it and makes it visible, and Remove only hides it.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    public class FrameworkElementAdorner : Adorner
    {
        private AdornerLayer adornerLayer;

        /// <summary>
        /// Adorner Constructor
        /// </summary>
        /// <param name="adornedElement">Element to be adorned</param>
        public FrameworkElementAdorner(UIElement adornedElement) : base(adornedElement)
        {
            //Add the Adorner Layer to visual tree to force rendering
            adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
            // Construction alone puts the adorner into the visual tree; the element must have an
            // adorner layer above it, or this line throws because the layer lookup found none.
            adornerLayer.Add(this);
        }

        internal void Update()
        {
            adornerLayer.Update(AdornedElement);
            Visibility = Visibility.Visible;
        }

        public void Remove()
        {
            // The adorner stays in the layer, so a later Update shows it again.
            Visibility = Visibility.Hidden;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var color = new BrushConverter().ConvertFromString("#0070AF") as SolidColorBrush;
            if (color != null)
            {
                color.Opacity = 0.5;
                var pen = new Pen(new SolidColorBrush(Colors.White), 1.5);
                double radius = 5;
                // Circles are centred on the corners of the element's desired size, so with radius
                // 5 a 100x40 element gets centres at (0,0), (100,0), (0,40) and (100,40).
                Rect renderRect = new Rect(AdornedElement.DesiredSize);
                drawingContext.DrawEllipse(color, pen, renderRect.TopLeft, radius, radius);
                drawingContext.DrawEllipse(color, pen, renderRect.TopRight, radius, radius);
                drawingContext.DrawEllipse(color, pen, renderRect.BottomLeft, radius, radius);
                drawingContext.DrawEllipse(color, pen, renderRect.BottomRight, radius, radius);
            }
        }
    }
}
