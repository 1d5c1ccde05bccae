/*
 * Stores three integer ids, an optional id and an active flag, and raises a MvvmLight change
 * notification from each setter so bound views refresh. Each setter compares first and returns
 * early on an equal value, so assigning the same value again sends no notification.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    using GalaSoft.MvvmLight;

    public class OEMMenu : ViewModelBase
    {
        private int _id;
        private int _oEMId;
        private int _menuId;
        /// <summary>
        /// Nullable, so == treats null and null as equal (no notification), while null versus 0
        /// counts as a change.
        /// </summary>
        private int? _nameLocalizationDataId;
        private bool _isActive;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (value == _id)
                    return;

                _id = value;
                // The string must match the property name exactly, or listeners bound to Id never
                // see the update.
                RaisePropertyChanged("Id");
            }
        }

        public int OEMId
        {
            get
            {
                return _oEMId;
            }
            set
            {
                if (value == _oEMId)
                    return;

                _oEMId = value;
                RaisePropertyChanged("OEMId");
            }
        }

        public int MenuId
        {
            get
            {
                return _menuId;
            }
            set
            {
                if (value == _menuId)
                    return;

                _menuId = value;
                RaisePropertyChanged("MenuId");
            }
        }

        public int? NameLocalizationDataId
        {
            get
            {
                return _nameLocalizationDataId;
            }
            set
            {
                if (value == _nameLocalizationDataId)
                    return;

                _nameLocalizationDataId = value;
                RaisePropertyChanged("NameLocalizationDataId");
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // For example, setting true on an already active item returns here without
                // notifying.
                if (value == _isActive)
                    return;

                _isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }
    }
}
