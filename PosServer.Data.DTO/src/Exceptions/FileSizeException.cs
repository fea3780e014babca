namespace PosServer.Data.DTO.Exceptions;


/// <summary>
/// An update file in the repository is smaller than the minimum size.
/// </summary>
public class FileSizeException : Exception
{
    public FileSizeException(string message) : base(message)
    {
    }
}
