/*
 * Finds and downloads versioned program archives from an HTTP repository that serves an HTML
 * listing for each program folder. A request lists the program folder and scrapes archive links
 * from the page. It then sends a HEAD request for each link to read size and modification time,
 * and takes the version from each file name. The newest file of the requested version is checked
 * against a minimum size and streamed into an Updates folder. All instances share one static
 * HttpClient fixed at first use; each instance keeps its own slash-terminated repository base
 * address.
 */
using PosServer.Data.DTO.DownloadManager;
using PosServer.Data.DTO.Exceptions;
using PosServer.Data.Interfaces.Services;
using System.Net;
using System.Text.RegularExpressions;

namespace PosServer.Implementation.Services
{
    public class DownloadService : IDownloadService, IDisposable
    {
        #region Fields and Properties

        private readonly ILogService _log;
        private static readonly HttpClient _httpClient;
        private static readonly int _timeoutPerSec;
        private readonly string _baseUrl;
        /// <summary>
        /// Equals 5 * 1024 * 1024 bytes. DownloadFileAsync rejects any smaller match, including
        /// files whose HEAD response had no Content-Length and were recorded as 0.
        /// </summary>
        private const long _minFileSize = 5242880; // 5MB

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once, on first use of the type, so the timeout read here lasts for the whole
        /// process. The value has a floor of 30 seconds: a ServerTimeout of 10 gives 30, and 45
        /// stays 45.
        /// </summary>
        static DownloadService()
        {
            // Подготавливаем таймаут для HTTP-запросов.
            _timeoutPerSec = ImplementationProgram.ImplementationOptions.ServerTimeout >= 30 ? ImplementationProgram.ImplementationOptions.ServerTimeout : 30;

            // Создаем HttpClient с таймаутом
            _httpClient = new HttpClient(new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            })
            {
                Timeout = TimeSpan.FromSeconds(_timeoutPerSec)
            };
        }

        public DownloadService(ILogService logService)
        {
            _log = logService;

            if (string.IsNullOrWhiteSpace(ImplementationProgram.ImplementationOptions.RepositoryUrl))
            {
                throw new ArgumentException("Base URL cannot be null or empty", nameof(ImplementationProgram.ImplementationOptions.RepositoryUrl));
            }

            // Ensures a trailing slash so ListRepositoryFilesAsync can append the program name by
            // plain concatenation. Without it, the name would be glued onto the last path segment.
            _baseUrl = ImplementationProgram.ImplementationOptions.RepositoryUrl.EndsWith('/') ?
                ImplementationProgram.ImplementationOptions.RepositoryUrl :
                ImplementationProgram.ImplementationOptions.RepositoryUrl + "/";
        }

        #endregion

        #region Methods

        /// <exception cref="ArgumentException"></exception>
        public async Task<string> DownloadFileAsync(string programName, string version)
        {
            if (string.IsNullOrWhiteSpace(programName))
            {
                throw new ArgumentException("Program name cannot be null or empty", nameof(programName));
            }

            if (string.IsNullOrWhiteSpace(version))
            {
                throw new ArgumentException("Version cannot be null or empty", nameof(version));
            }

            // Version.TryParse needs two to four numeric parts, so "1" is rejected here. "1.2"
            // parses but has no build part, so it never equals the three-part versions taken from
            // file names and ends in VersionNotFoundException.
            if (!Version.TryParse(version, out var parsedVersion))
            {
                throw new ArgumentException($"Invalid version format: {version}. Expected format: x.x.x", nameof(version));
            }

            var fileInfo = await FindFileByVersionAsync(programName, parsedVersion);

            // When nothing matched, the folder is listed a second time, again with a HEAD per
            // archive, only to report the highest version present. An empty listing reports 0.0.0
            // instead.
            if (fileInfo == null)
            {
                var availableVersions = await GetAvailableVersionsAsync(programName);
                if (availableVersions.Any())
                {
                    var maxVersion = availableVersions.Keys.Max();
                    throw new VersionNotFoundException($"Version {version} not found for program '{programName}'. " +
                                  $"Maximum available version: {maxVersion}", maxVersion);
                }
                else
                {
                    throw new VersionNotFoundException($"Version {version} not found for program '{programName}'. " +
                                  $"No versions available on repository.", new Version(0,0,0));
                }
            }

            // Runs before anything is written to disk. A 3 MB archive, or one recorded as 0
            // because its size header was absent, raises FileSizeException.
            if (fileInfo.FileSize < _minFileSize)
            {
                throw new FileSizeException("The file size is too small. Make sure that the specified version has been compiled correctly. " +
                    $"File size: {fileInfo.FileSize} bytes, minimum required: {_minFileSize} bytes.");
            }

            // Скачиваем файл
            var updatesPath = Path.Combine(Directory.GetCurrentDirectory(), "Updates");
            
            if (!Directory.Exists(updatesPath))
            {
                Directory.CreateDirectory(updatesPath);
            }
            
            // The local name is the last segment of the archive URL. FileMode.Create later
            // overwrites an existing file of that name, so fetching the same version twice
            // replaces the earlier copy.
            var fileName = Path.GetFileName(fileInfo.FileUrl);
            var localFilePath = Path.Combine(updatesPath, fileName);
            
            await DownloadFileToLocalAsync(fileInfo.FileUrl, localFilePath);
            
            return localFilePath;
        }

        /// <summary>
        /// Получает список всех доступных версий для указанного файла.
        /// </summary>
        /// <param name="programName">Название программы</param>
        /// <returns>Список доступных версий</returns>
        public async Task<Dictionary<Version, string>> GetAvailableVersionsAsync(string programName)
        {
            var files = await ListRepositoryFilesAsync(programName);

            return files
                .GroupBy(f => f.Version)
                .Select(g => g.OrderByDescending(f => f.LastModified).First())
                .ToDictionary(f => f.Version, f => f.FileUrl);
        }

        /// <summary>
        /// Метод поиска определенной версии файла.
        /// </summary>
        private async Task<RepositoryFileInfo> FindFileByVersionAsync(string programName, Version targetVersion)
        {
            var files = await ListRepositoryFilesAsync(programName);
            
            // Files without a Last-Modified header carry DateTime.MinValue and lose to any dated
            // file of the same version. Returns null when no version matches.
            return files
                .Where(f => f.Version == targetVersion)
                .OrderByDescending(f => f.LastModified)
                .ToList()
                .FirstOrDefault();
        }

        /// <summary>
        ///  Получает список файлов репозитория.
        /// </summary>
        private async Task<List<RepositoryFileInfo>> ListRepositoryFilesAsync(string programName)
        {
            var files = new List<RepositoryFileInfo>();
            
            // Joins the slash-terminated base and the program name, for example "…/repo/" and
            // "Pos" give "…/repo/Pos/". The trailing slash makes relative links in the listing
            // resolve inside this folder.
            string programFolderUrl = _baseUrl + programName + "/";

            try
            {
                var response = await _httpClient.GetAsync(programFolderUrl);
                
                if (!response.IsSuccessStatusCode)
                {
                    return files;
                }

                var html = await response.Content.ReadAsStringAsync();

                // Используем регулярное выражение для поиска ссылок на файлы
                var fileLinks = ParseFileLinksFromHtml(html, programFolderUrl);

                // Обрабатываем каждый найденный файл
                foreach (var fileUrl in fileLinks)
                {
                    // HEAD requests run one after another, so listing time grows with the number
                    // of archives. Entries that fail, or whose name holds no version, come back
                    // null and are dropped.
                    var fileInfo = await GetFileInfoAsync(fileUrl);
                    if (fileInfo != null)
                    {
                        files.Add(fileInfo);
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                // Only network failures and timeouts are absorbed here; HttpClient reports
                // timeouts as TaskCanceledException. The files gathered so far are returned, and
                // other exception types reach the caller.
                _log.Error($"Error accessing repository: {ex.Message}");
            }

            return files;
        }

        private List<string> ParseFileLinksFromHtml(string html, string baseUrl)
        {
            var links = new List<string>();
            var regex = new Regex(@"href\s*=\s*[""']([^""']+\.(zip|rar|7z))[""']", RegexOptions.IgnoreCase);

            var matches = regex.Matches(html);

            foreach (Match match in matches)
            {
                if (match.Groups.Count > 1)
                {
                    var fileUrl = match.Groups[1].Value;

                    // Если это относительная ссылка, делаем её абсолютной
                    if (!Uri.IsWellFormedUriString(fileUrl, UriKind.Absolute))
                    {
                        // Relative links resolve against the folder address. "Pos_1.2.3.zip" lands
                        // inside the program folder, while a link starting with "/" resolves from
                        // the host root.
                        fileUrl = new Uri(new Uri(baseUrl), fileUrl).AbsoluteUri;
                    }
                    links.Add(fileUrl);
                }
            }

            return links.Distinct().ToList();
        }

        /// <summary>
        /// Получает информацию о файле.
        /// </summary>
        private async Task<RepositoryFileInfo> GetFileInfoAsync(string fileUrl)
        {
            try
            {
                // Отправляем HEAD запрос чтобы получить метаданные файла без скачивания
                var request = new HttpRequestMessage(HttpMethod.Head, fileUrl);
                var response = await _httpClient.SendAsync(request);
                
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                
                var fileName = Path.GetFileName(fileUrl);
                var version = ExtractVersionFromFileName(fileName);
                
                if (version == null)
                {
                    return null; // Пропускаем файлы без версии в названии
                }
                
                // A missing Content-Length becomes 0, which later fails the minimum size check. A
                // missing Last-Modified becomes DateTime.MinValue.
                var fileSize = response.Content.Headers.ContentLength.HasValue 
                    ? response.Content.Headers.ContentLength.Value : 0;
                
                var lastModified = response.Content.Headers.LastModified.HasValue 
                    ? response.Content.Headers.LastModified.Value.UtcDateTime 
                    : DateTime.MinValue;
                
                return new RepositoryFileInfo
                {
                    FileName = fileName,
                    FileUrl = fileUrl,
                    Version = version,
                    FileSize = fileSize,
                    LastModified = lastModified
                };
            }
            catch (Exception ex)
            {
                _log.Error($"Error reading file info \"{fileUrl}\": {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Метод извлечения версии из названия файла.
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Версия или null</returns>
        private Version ExtractVersionFromFileName(string fileName)
        {
            // Matches three dot-separated digit runs of up to nine digits each. Runs may be empty,
            // in which case Version.TryParse rejects the text. The lookahead drops a candidate
            // when "_v" or "_V" and a digit follow later in the name. Examples: "Pos_1.2.3.zip"
            // gives 1.2.3, "Pos_1.2.3.4.zip" also gives 1.2.3, and "Pos_1.2.3_v2.zip" gives null.
            var regex = new Regex(@"(\d{0,9}\.\d{0,9}\.\d{0,9}(?!.*\s*_(v|V)\d))");
            var match = regex.Match(fileName);

            if (!match.Success || !Version.TryParse(match.Groups[1].Value, out var version))
            {
                return null;
            }

            return version;
        }

        /// <summary>
        /// Метод загрузки файла.
        /// </summary>
        private async Task DownloadFileToLocalAsync(string fileUrl, string localFilePath)
        {
            // Reading only the headers first lets the body stream straight to disk instead of
            // being buffered in memory. An error status throws before the local file is created.
            using var response = await _httpClient.GetAsync(fileUrl, HttpCompletionOption.ResponseHeadersRead);
            
            response.EnsureSuccessStatusCode();
            
            using var contentStream = await response.Content.ReadAsStreamAsync();
            using var fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
            
            await contentStream.CopyToAsync(fileStream);
        }

        #endregion

        #region Disposing

        public void Dispose()
        {
            // The client is static and shared by every instance, so it lives for the process and
            // is not disposed with one instance.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
