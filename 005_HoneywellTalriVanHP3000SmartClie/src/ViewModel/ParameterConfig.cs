/*
 * Holds the state of one parameter row for binding: the parameter detail, its list of type
 * options, the chosen option and a Visibility value. Each setter stores the value and raises
 * PropertyChanged with the property's name. Three setters skip the notification when the same
 * value is set again, while IsVisible always raises. Nothing here ties the option list to the
 * selected option, so a caller sets both.
 */
using GalaSoft.MvvmLight;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using System.Collections.Generic;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ParameterConfig : ViewModelBase
    {
        private ParameterDetail _parameterDetail;
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ParameterTypeOptionDetail _selectedParameterTypeOption;
        /// <summary>
        /// Until it is set, this is default(Visibility), which is Visible.
        /// </summary>
        private Visibility _isVisible;

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Property to hold the Parameter Type Options
        /// </summary>
        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return _parameterTypeOptionList; }
            set
            {
                // List does not overload ==, so this compares references: a new list with the same
                // items still raises the change.
                if (_parameterTypeOptionList == value)
                    return;

                _parameterTypeOptionList = value;
                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }

        /// <summary>
        /// Property to hold the Parameter Detail
        /// </summary>
        public ParameterDetail ParameterDetail
        {
            get { return _parameterDetail; }
            set
            {
                if (_parameterDetail == value)
                    return;

                _parameterDetail = value;
                RaisePropertyChanged("ParameterDetail");
            }
        }

        /// <summary>
        /// Property to hold the SelectedParameterTypeOption
        /// </summary>
        public ParameterTypeOptionDetail SelectedParameterTypeOption
        {
            get { return _selectedParameterTypeOption; }
            set
            {
                if (_selectedParameterTypeOption == value)
                    return;

                _selectedParameterTypeOption = value;
                RaisePropertyChanged("SelectedParameterTypeOption");
            }
        }

        /// <summary>
        /// All fields keep their defaults: the detail, the list and the selected option are null.
        /// </summary>
        public ParameterConfig()
        {
        }
    }
}
