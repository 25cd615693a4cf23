using System.Collections.Generic;
using System.Threading.Tasks;
using FirebaseAdmin.Messaging;
using SellaZo.Entities;
using SoldeLia.Entities;

namespace SoldeLia.Servis
{
    public interface INotificationService
    {
        Task<ResponseModel> SendNotification(MesajRow mesaj, string token);
    }

    /// <summary>
    /// Pushes a stored message to a device through the default Firebase app. A failed send throws.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public async Task<ResponseModel> SendNotification(MesajRow mesaj, string token)
        {
            Message message = new Message()
            {
                Token = token,
                Notification = new Notification
                {
                    Title = mesaj.KIMDEN,
                    Body = mesaj.MESAJ
                },
                // The phone answers the request through this GUID.
                Data = new Dictionary<string, string>
                {
                    { "GUID", mesaj.GUID.ToString() }
                }
            };

            string messageId = await FirebaseMessaging.DefaultInstance.SendAsync(message);

            return new ResponseModel() { Message = messageId };
        }
    }
}
