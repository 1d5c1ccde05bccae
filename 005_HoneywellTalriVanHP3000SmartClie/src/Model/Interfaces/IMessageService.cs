/*
 * Declares how messages are listed, added, deleted and updated, with each change returning a bool.
 */
using System.Collections.Generic;
using System.Windows;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IMessageService
    {
        List<MessageDetail> GetAllMessages();
        bool Add(MessageDetail messageDetail);
        bool Delete(Message message);
        bool Update(MenuDetail menuDetail);
    }
}
