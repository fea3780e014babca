namespace PosServer.Data.DTO.DownloadManager;

using System.Text.Json.Serialization;


/// <summary>
/// Update archive found in the repository listing; FileSize is 0 when the server gave no length.
/// </summary>
public class RepositoryFileInfo
{
    [JsonPropertyName("fileName")]
    public required string FileName { get; set; }

    [JsonPropertyName("fileUrl")]
    public required string FileUrl { get; set; }

    [JsonPropertyName("version")]
    public required Version Version { get; set; }

    [JsonPropertyName("fileSize")]
    public required long FileSize { get; set; }

    [JsonPropertyName("lastModified")]
    public required DateTime LastModified { get; set; }
}
