namespace CityServer.API.Core
{
    /// <summary>
    /// The body of an error answer to a bot: Status "fail", the ErrorCode as a number and its message.
    /// </summary>
    public class BotBaseErrorDetail
    {
        public string Status { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
