using PosServer.Data.DTO.Requests;

namespace PosServer.Data.Interfaces.Helpers;

/// <summary>
/// HTTP plumbing for the central server: clients, headers, request bodies and reading answers.
/// </summary>
public interface IServerConnectionHelper
{
    FormUrlEncodedContent GetAuthorizationBody(AuthorizationRequest authorizationRequest);
    string JsonFormat<TObjectToSerialize>(TObjectToSerialize data);
    HttpClient CreateHttpClient(string url, int timeoutPerSec);
    void SetTerminalId(Guid id, HttpClient httpClient);
    Task<TResult> ProcessResponseAsync<TResult>(HttpResponseMessage responseMessage);
}
