namespace SoldeLia.Entities
{
    public class NotificationModel
    {
    }

    public class DataModel
    {
    }

    /// <summary>
    /// What a push returns: Message is the message id that FCM gives back.
    /// </summary>
    public class ResponseModel
    {
        public string Message { get; set; }
    }
}
