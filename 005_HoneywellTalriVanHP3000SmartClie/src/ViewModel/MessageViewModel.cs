/*
 * Keeps this tab's message list in step with the message service: each add or delete goes to the
 * service, and the whole list is then reloaded from it. Adding opens a modal details dialog whose
 * data context is this view model, so its bindings resolve here. _detailsView holds that dialog
 * only while it is open.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Message tab: lists the device messages, adds one (tag and localized text) in the message
    /// details dialog and deletes the selected one. The message service updates no message, so
    /// the tab offers no edit action.
    /// </summary>
    public class MessageViewModel : TabViewModelBase
    {
        private readonly IMessageService _messageService;
        private List<MessageDetail> _messageList;
        private MessageDetail _selectedMessage;
        private MessageDetail _newMessage;
        /// <summary>
        /// Non-null only while the add dialog is open; Cancel uses it to close that dialog.
        /// </summary>
        private MessageDetailsView _detailsView;

        public MessageViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_messages";
            _messageService = new MessageService();
            MessageList = _messageService.GetAllMessages();
            // Index 1 depends on the order in which the base class fills ActionItems; if that
            // order changes, a different action is removed.
            ActionItems.RemoveAt(1);
        }

        public List<MessageDetail> MessageList
        {
            get { return _messageList; }
            set
            {
                _messageList = value;
                RaisePropertyChanged("MessageList");
            }
        }

        public MessageDetail SelectedMessage
        {
            get { return _selectedMessage; }
            set
            {
                if (_selectedMessage == value) return;
                _selectedMessage = value;
                RaisePropertyChanged("SelectedMessage");
            }
        }

        /// <summary>
        /// The message the details dialog fills in.
        /// </summary>
        public MessageDetail NewMessage
        {
            get { return _newMessage; }
            set
            {
                _newMessage = value;
                RaisePropertyChanged("NewMessage");
            }
        }

        public override void AddNew()
        {
            base.AddNew();
            // A fresh object on each add, so a cancelled dialog leaves nothing behind for the next
            // one.
            NewMessage = new MessageDetail();
            _detailsView = new MessageDetailsView();
            _detailsView.DataContext = this;
            _detailsView.Owner = (Window)MainViewModel.Window;
            // ShowDialog blocks until the dialog closes; clearing the field afterwards makes a
            // later Cancel do nothing.
            _detailsView.ShowDialog();
            _detailsView = null;
        }

        /// <summary>
        /// Saves the message of the details dialog and closes it.
        /// </summary>
        public override void Save()
        {
            _messageService.Add(NewMessage);
            MessageList = _messageService.GetAllMessages();
            MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "S_Add_Success");
            // Reuses Cancel to close the dialog, which ends the ShowDialog call in AddNew.
            Cancel();
        }

        public override void Cancel()
        {
            if (_detailsView != null)
                _detailsView.Close();
        }

        public override void DeleteSelected()
        {
            if (SelectedMessage != null)
            {
                // Only the id is sent, wrapped in a new Message object built for the call.
                _messageService.Delete(new Message { Id = SelectedMessage.Id });
                MessageList = _messageService.GetAllMessages();
            }
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }
    }
}
