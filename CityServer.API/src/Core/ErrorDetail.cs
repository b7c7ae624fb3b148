namespace CityServer.API.Core
{
    /// <summary>
    /// The body of an error answer: the ErrorCode as a number and its message.
    /// </summary>
    public class ErrorDetail
    {
        public ErrorDetail(ErrorCode code, string message)
        {
            this.code = (int)code;
            this.message = message;
        }

        public int code { get; set; }
        public string message { get; set; }
    }
}
