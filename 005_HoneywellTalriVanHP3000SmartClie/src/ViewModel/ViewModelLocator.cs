using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Runs once, before the first binding resolves a view model. The locator provider must be
        /// set before any GetInstance call, or ServiceLocator.Current throws.
        /// </summary>
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // In the designer, a design-time data service is registered so views render without
            // the real data source.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<Model.IDataService, Design.DesignDataService>();
            }
            else
            {
                SimpleIoc.Default.Register<Model.IDataService, Model.DataService>();
            }
            SimpleIoc.Default.Register<MainViewModel>();
        }

        /// <summary>
        /// Gets the main.
        /// </summary>
        /// <value>
        /// The main.
        /// </value>
        public MainViewModel Main
        {
            get
            {
                // SimpleIoc returns the same registered instance on each call, so every binding to
                // Main shares one MainViewModel.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        public static void Cleanup()
        {   
        }
    }
}
