/*
 * Offers two static network helpers: a reachability check that reduces a ping to true or false,
 * and a mail sender whose recipients and attachment depend on whether a file path is given. With a
 * path, the file is attached unless the update type is QuickSetMinor, and a fixed recipient list
 * is used; without one, recipients come from configuration. Mail goes out synchronously over SMTP
 * on port 25.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Net.NetworkInformation;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// Network utility operations
    /// </summary>
    public class NetworkUtility
    {
        /// <summary>
        /// Ping the main gateway
        /// </summary>
        /// <returns>True if get ping reply, False otherwise</returns>
        public static bool PingHoneywellNetwork()
        {
            return IsPinging("203.0.113.1");
        }

        /// <summary>
        /// Ping
        /// </summary>
        /// <param name="nameOrAddress">IP/Domain</param>
        /// <returns>True if get ping response True, False otherwise</returns>
        public static bool IsPinging(string nameOrAddress)
        {
            var pingable = false;

            var pingSender = new Ping();
            try
            {
                // Send blocks until a reply or its default timeout; only PingException is caught,
                // so other exceptions from Send reach the caller.
                PingReply reply = pingSender.Send(nameOrAddress);
                if (reply != null)
                    pingable = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }

            return pingable;
        }

        public static void NotifyPublish(int updateTypeId, string subject, string body, string filePath)
        {
            var message = new MailMessage();

            if (filePath != null)
            {
                // For QuickSetMinor the path still selects the fixed recipients, but no file is
                // attached.
                if (updateTypeId != (int)UpdateType.QuickSetMinor)
                {
                    var attachment = new Attachment(filePath);
                    message.Attachments.Add(attachment);
                }

                message.To.Add("user1@corp.example");
                message.To.Add("user2@corp.example");
                message.To.Add("user3@corp.example");
                message.To.Add("user4@corp.example");
                message.To.Add("user5@corp.example");
                message.To.Add("user6@corp.example");
                message.To.Add("user7@corp.example");
                message.To.Add("user8@corp.example");
                message.To.Add("user9@corp.example");
                message.To.Add("user10@corp.example");
            }
            else
            {                
                // The ErrorMailNotify setting must exist and hold semicolon-separated addresses,
                // e.g. a;b gives two recipients; an empty segment would make To.Add throw.
                string ErrorMailNotify = ConfigurationManager.AppSettings["ErrorMailNotify"].ToString();
                string[] ErrorNotifyMail = ErrorMailNotify.Split(';');
                for (int i = 0; i < ErrorNotifyMail.Count(); i++)
                {
                    message.To.Add(ErrorNotifyMail[i].ToString());
                }                
            }

            message.Subject = subject;
            message.From = new MailAddress("user1@corp.example", "QuickSet Pro Smart Client");
            message.Body = body;

            // Errors from Send, such as an unreachable server, propagate to the caller.
            SmtpClient client = new SmtpClient("smtp.corp.example", 25);
            client.Send(message);
        }
    }
}
