// Stand-in for BestHTTP: only the type name is used (an empty array of extensions).
namespace BestHTTP.WebSocket.Extensions
{
    public interface IExtension
    {
    }
}
