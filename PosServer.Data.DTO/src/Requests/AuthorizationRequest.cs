namespace PosServer.Data.DTO.Requests;

using System.Text.Json.Serialization;


/// <summary>
/// OAuth client-credentials token request, sent as form fields; GrantType has a fixed default.
/// </summary>
public class AuthorizationRequest
{
    [JsonPropertyName("grant_type")]
    public string GrantType { get; set; } = "client_credentials";

    [JsonPropertyName("client_id")]
    public required string ClientId { get; set; }

    [JsonPropertyName("client_secret")]
    public required string ClientSecret { get; set; }
}
