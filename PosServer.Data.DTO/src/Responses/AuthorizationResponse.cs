namespace PosServer.Data.DTO.Responses;

using System.Text.Json.Serialization;


/// <summary>
/// OAuth token answer; TokenType and AccessToken make the Authorization header.
/// </summary>
public class AuthorizationResponse
{
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; }

    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; }
}
