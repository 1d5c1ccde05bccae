/*
 * Markup extension that chooses a static resource key at load time from a binding evaluated
 * against the target element's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Honeywell.TalriVan.HP3000SmartClient.Extensions
{
    public class BindableStaticResource : StaticResourceExtension
    {
        #region Binding Attached Properties

        private static readonly DependencyProperty DummyProperty = DependencyProperty.RegisterAttached("Dummy", typeof(object), typeof(DependencyObject), new UIPropertyMetadata(null));

        #endregion

        public Binding MyBinding { get; set; }

        public BindableStaticResource()
        {}

        public BindableStaticResource(Binding binding)
        {MyBinding = binding;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            IProvideValueTarget target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

            // The target must be a FrameworkElement and MyBinding must be set, or these lines
            // throw.
            FrameworkElement element = (FrameworkElement)target.TargetObject;

            MyBinding.Source = element.DataContext;

            DependencyObject disp = new DependencyObject();

            // Binding a throwaway object evaluates the binding at once, and its value becomes the
            // key; that object is not kept, so later changes to the data do not change the chosen
            // resource.
            BindingOperations.SetBinding(disp, DummyProperty, MyBinding);
            ResourceKey = disp.GetValue(DummyProperty);

            return base.ProvideValue(serviceProvider);
        }
    }
}
