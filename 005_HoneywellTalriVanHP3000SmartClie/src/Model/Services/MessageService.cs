using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class MessageService : ServiceBase, IMessageService
    {
        public List<MessageDetail> GetAllMessages()
        {
            return _db.GetAllMessages();
        }

        public bool Add(MessageDetail messageDetail)
        {
            throw new NotImplementedException();
        }

        public bool Delete(Message message)
        {
            throw new NotImplementedException();
        }

        public bool Update(MenuDetail menuDetail)
        {
            throw new NotImplementedException();
        }
    }
}
