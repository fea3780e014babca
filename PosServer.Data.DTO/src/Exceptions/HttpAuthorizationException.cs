namespace PosServer.Data.DTO.Exceptions;


/// <summary>
/// The central server refused the credentials or the token.
/// </summary>
public class HttpAuthorizationException : Exception
{
    public HttpAuthorizationException(string message) : base(message)
    {
    }
}
