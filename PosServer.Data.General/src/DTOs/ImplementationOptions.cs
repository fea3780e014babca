using System.Text.Json.Serialization;

namespace PosServer.Data.General.DTOs;

/// <summary>
/// Settings handed to a module through InitializeAsync. Every property is required, so an object
/// initializer or JSON deserialization without any one of them fails instead of leaving a default.
/// Timeout is in seconds while the three periods are in minutes, so mixing the units shortens or
/// stretches a period sixtyfold. Nothing here checks URLs, checks that numbers are positive, or
/// guards the client secret from being written out with the rest.
/// </summary>
public class ImplementationOptions
{
    /// <summary>
    /// Включение/выключение логирования API запросов
    /// </summary>
    [JsonPropertyName("apiLogEnabled")]
    public required bool ApiLogEnabled { get; set; }

    /// <summary>
    /// Имя или IP-адрес устройства
    /// </summary>
    [JsonPropertyName("host")]
    public required string Host { get; set; }

    /// <summary>
    /// Сообщение
    /// </summary>
    [JsonPropertyName("message")]
    public required string Message { get; set; }

    /// <summary>
    /// Адрес сервера Pos-Server
    /// </summary>
    [JsonPropertyName("serverBaseUrl")]
    public required string ServerBaseUrl { get; set; }

    /// <summary>
    /// Адрес авторизации сервера Pos-Server
    /// </summary>
    [JsonPropertyName("serverAuthorizationUrl")]
    public required string ServerAuthorizationUrl { get; set; }

    /// <summary>
    /// Таймаут (в секундах)
    /// </summary>
    [JsonPropertyName("serverTimeout")]
    public required int ServerTimeout { get; set; }

    /// <summary>
    /// Client ID сервера Pos-Server
    /// </summary>
    [JsonPropertyName("serverClientId")]
    public required string ServerClientId { get; set; }

    /// <summary>
    /// Client Secret сервера Pos-Server
    /// </summary>
    [JsonPropertyName("serverClientSecret")]
    public required string ServerClientSecret { get; set; }

    /// <summary>
    /// Адрес вебсокета сервера Pos-Server
    /// </summary>
    [JsonPropertyName("webSocketUrl")]
    public required string WebSocketUrl { get; set; }

    /// <summary>
    /// Адреса перенаправления вебсокета сервера Pos-Server
    /// </summary>
    [JsonPropertyName("webSocketRedirectUrl")]
    public required string WebSocketRedirectUrl { get; set; }

    /// <summary>
    /// Адрес hub'а SignalR сервера Pos-Server
    /// </summary>
    [JsonPropertyName("signalRHubUrl")]
    public required string SignalRHubUrl { get; set; }

    /// <summary>
    /// Адрес репозитория для скачивания файлов станций Pos-Station
    /// </summary>
    [JsonPropertyName("repositoryUrl")]
    public required string RepositoryUrl { get; set; }

    /// <summary>
    /// Период обновления справочников (в минутах)
    /// </summary>
    [JsonPropertyName("updateCatalogsPeriodPerMin")]
    public required int UpdateCatalogsPeriodPerMin { get; set; }

    /// <summary>
    /// Период пересылки не переданных фискальных документов (в минутах)
    /// </summary>
    [JsonPropertyName("resendDocumentPeriodPerMin")]
    public required int ResendDocumentPeriodPerMin { get; set; }

    /// <summary>
    /// Период пересылки центру не переданных уведомлений (в минутах)
    /// </summary>
    [JsonPropertyName("resendNotificationsPeriodPerMin")]
    public required int ResendNotificationsPeriodPerMin { get; set; }
}
