namespace SoldeLia.Entities
{
    /// <summary>
    /// What a push returns: Message is the message id that FCM gives back.
    /// </summary>
    public class ResponseModel
    {
        public string Message { get; set; }
    }
}
