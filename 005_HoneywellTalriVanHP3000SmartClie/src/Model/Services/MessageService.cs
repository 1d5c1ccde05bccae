/*
 * Lists messages, and adds or removes Message rows directly through the Messages set, saving after
 * each change.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class MessageService : ServiceBase, IMessageService
    {
        public List<MessageDetail> GetAllMessages()
        {
            return _db.GetAllMessages();
        }

        /// <summary>
        /// A new message: TagId is its message id, LocalizationDataId its title text.
        /// </summary>
        public bool Add(MessageDetail messageDetail)
        {
            // Only TagId and LocalizationDataId are taken from messageDetail, and a null TagId is
            // stored as MessageId 0.
            _db.Messages.Add(new Message { MessageId = messageDetail.TagId ?? 0, TitleLocalizationDataId = messageDetail.LocalizationDataId });
            _db.SaveChanges();
            return true;
        }

        public bool Delete(Message message)
        {
            // Filtering by Id means an unknown id removes nothing, yet SaveChanges still runs and
            // the method returns true.
            _db.Messages.RemoveRange(_db.Messages.Where(m => m.Id == message.Id));
            _db.SaveChanges();
            return true;
        }

        public bool Update(MenuDetail menuDetail)
        {
            throw new NotImplementedException();
        }
    }
}
