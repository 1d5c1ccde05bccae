/*
 * Declares an empty view model with no members beyond its base.
 */
using GalaSoft.MvvmLight;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class TabViewModel : ViewModelBase
    {
       
    }
}
