/*
 * Holds three status bar messages (left, middle, right) and mirrors them in a list at indexes 0, 1
 * and 2, so a view can bind to each slot or to the whole list. Every message placed in a slot is
 * subscribed to one handler that raises change notification for the list whenever any property of
 * that message changes. The one-argument constructor creates the list and seeds the slots with
 * "Ready", "Set" and "Go"; the parameterless one leaves them unset.
 */
using System.Collections.Generic;
using QuickSetProSC.Resources;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class StatusBarViewModel : ViewModelBase
    {
        private readonly MainViewModel _mainViewModel;
        // ReSharper disable once InconsistentNaming
        private List<StatusBarMessage> _StatusBarMessageList;
        /// <summary>
        /// The setters below replace the message's entry in the list and subscribe the new message
        /// in place of the old one.
        /// </summary>
        private StatusBarMessage _leftStatusBarMessage;
        private StatusBarMessage _middleStatusBarMessage;
        private StatusBarMessage _rightStatusBarMessage;

        /// <summary>
        /// Unhooking the outgoing message first means later edits to it raise nothing. Notifying
        /// StatusBarMessageList as well as the slot makes list-bound views refresh, since the list
        /// object itself is not replaced.
        /// </summary>
        public StatusBarMessage LeftStatusBarMessage
        {
            get { return _leftStatusBarMessage; }
            set
            {
                _leftStatusBarMessage.PropertyChanged -= _leftStatusBarMessage_PropertyChanged;
                _leftStatusBarMessage = value;
                _StatusBarMessageList[0] = value;
                value.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
                RaisePropertyChanged("LeftStatusBarMessage");
                RaisePropertyChanged("StatusBarMessageList");
            }
        }
        public StatusBarMessage MiddleStatusBarMessage
        {
            get { return _middleStatusBarMessage; }
            set
            {
                _middleStatusBarMessage.PropertyChanged -= _leftStatusBarMessage_PropertyChanged;
                _middleStatusBarMessage = value;
                _StatusBarMessageList[1] = value;
                value.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
                RaisePropertyChanged("MiddleStatusBarMessage");
                RaisePropertyChanged("StatusBarMessageList");
            }
        }
        public StatusBarMessage RightStatusBarMessage
        {
            get { return _rightStatusBarMessage; }
            set
            {
                _rightStatusBarMessage.PropertyChanged -= _leftStatusBarMessage_PropertyChanged;
                _rightStatusBarMessage = value;
                _StatusBarMessageList[2] = value;
                value.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
                RaisePropertyChanged("RightStatusBarMessage");
                RaisePropertyChanged("StatusBarMessageList");
            }
        }

        /// <summary>
        /// Returns the same List instance each time; a plain List raises no collection events, so
        /// changes reach bindings only through RaisePropertyChanged.
        /// </summary>
        public List<StatusBarMessage> StatusBarMessageList
        {
            get { return _StatusBarMessageList; }
        }

        /// <summary>
        /// Shared by all three slots despite its name; it ignores which message or property changed
        /// and notifies the whole list.
        /// </summary>
        private void _leftStatusBarMessage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("StatusBarMessageList");
        }

        public StatusBarViewModel()
        {
         
        }

        public StatusBarViewModel(MainViewModel mainViewModel)
        {
            // Insertion order here fixes the list index each setter later overwrites: left 0,
            // middle 1, right 2.
            _mainViewModel = mainViewModel;
            _StatusBarMessageList = new List<StatusBarMessage>();

            _leftStatusBarMessage = new StatusBarMessage();
            _middleStatusBarMessage = new StatusBarMessage();
            _rightStatusBarMessage = new StatusBarMessage();

            _leftStatusBarMessage.Message = "Ready";
            _middleStatusBarMessage.Message = "Set";
            _rightStatusBarMessage.Message = "Go";

            _StatusBarMessageList.Add(_leftStatusBarMessage);
            _StatusBarMessageList.Add(_middleStatusBarMessage);
            _StatusBarMessageList.Add(_rightStatusBarMessage);

            // A message assigned later through a setter is subscribed by that setter.
            _leftStatusBarMessage.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
            _middleStatusBarMessage.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
            _rightStatusBarMessage.PropertyChanged += _leftStatusBarMessage_PropertyChanged;
        }
    }
}
