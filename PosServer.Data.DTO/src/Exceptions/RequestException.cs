namespace PosServer.Data.DTO.Exceptions;


/// <summary>
/// Invalid request from a web socket client; the message says what is wrong with it.
/// </summary>
public class RequestException : Exception
{
    public RequestException(string message) : base(message)
    {
    }
}
