// Stand-in for BestHTTP: whether the request succeeded and the status message.
namespace BestHTTP
{
    public class HTTPResponse
    {
        public bool IsSuccess { get; private set; }
        public string Message { get; private set; }

        public HTTPResponse(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }
    }
}
