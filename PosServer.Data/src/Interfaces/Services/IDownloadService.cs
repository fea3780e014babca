namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Lists the versions of a program in the update repository and downloads one of them.
/// </summary>
public interface IDownloadService
{
    Task<string> DownloadFileAsync(string programName, string version);
    Task<Dictionary<Version, string>> GetAvailableVersionsAsync(string programName);
}
