namespace PosServer.Data.DTO.Exceptions;


/// <summary>
/// The requested version is not in the update repository; MaxVersion is the highest one there.
/// </summary>
public class VersionNotFoundException : Exception
{
    public VersionNotFoundException(string message, Version maxVersion) : base(message)
    {
        MaxVersion = maxVersion;
    }

    public Version MaxVersion { get; }
}
