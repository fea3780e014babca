namespace PosServer.Data.DTO.Exceptions;


/// <summary>
/// The central server answered with an error; the message carries its details.
/// </summary>
public class ErrorResponseException : Exception
{
    public ErrorResponseException(string message) : base(message)
    {
    }
}
