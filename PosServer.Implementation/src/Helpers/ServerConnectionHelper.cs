/*
 * Builds and reads HTTP traffic for the backend: the form body with grant_type, client_id and
 * client_secret, JSON serialization, an HttpClient with base address and timeout, and a device id
 * header. ProcessResponseAsync turns a response into a typed result. A 401 becomes
 * HttpAuthorizationException, and 200, 201 and 202 bodies are deserialized from UTF-8 JSON. Other
 * statuses become an ErrorResponseException built by GetErrorInfo, which parses an ErrorResponse
 * or falls back to the raw status, reason and body.
 */
using PosServer.Data.DTO.Exceptions;
using PosServer.Data.DTO.Requests;
using PosServer.Data.DTO.Responses;
using PosServer.Data.Interfaces.Helpers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace PosServer.Implementation.Helpers
{
    /// <inheritdoc/>
    public class ServerConnectionHelper : IServerConnectionHelper
    {
        /// <inheritdoc/>
        public FormUrlEncodedContent GetAuthorizationBody(AuthorizationRequest authorizationRequest)
        {
            return new FormUrlEncodedContent(new Dictionary<string, string>
            {
                {"grant_type", authorizationRequest.GrantType},
                {"client_id", authorizationRequest.ClientId},
                {"client_secret", authorizationRequest.ClientSecret}
            });
        }

        /// <inheritdoc/>
        public string JsonFormat<TObjectToSerialize>(TObjectToSerialize data)
        {
            // A fresh default options object is used, so property names are written as declared in
            // C#.
            return JsonSerializer.Serialize(data, new JsonSerializerOptions());
        }

        /// <inheritdoc/>
        public HttpClient CreateHttpClient(string url, int timeoutPerSec)
        {
            var lastSlashIndex = url.LastIndexOf('/');
            // Only one trailing slash is cut, so a string ending in two slashes keeps one.
            url = url.EndsWith('/') ? url[..lastSlashIndex] : url;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                throw new UriFormatException($"Failed to get uri from string {url}. Check the URL format.");
            }
            // The timeout is in seconds, so 30 gives 30 s. A zero or negative value makes the
            // Timeout setter throw.
            return new()
            {
                BaseAddress = uri,
                Timeout = TimeSpan.FromSeconds(timeoutPerSec)
            };
        }

        /// <inheritdoc/>
        public void SetTerminalId(Guid id, HttpClient httpClient)
        {
            string deviceIdHeader = "ML-SpApp-DeviceId";
            // Add appends another value to an existing header, so the old value is removed first
            // and repeated calls replace the id.
            httpClient.DefaultRequestHeaders.Remove(deviceIdHeader);
            httpClient.DefaultRequestHeaders.Add(deviceIdHeader, id.ToString());
        }

        /// <inheritdoc/>
        public bool IsHttpStatusOk(HttpStatusCode code) => code switch
        {
            HttpStatusCode.OK or HttpStatusCode.Created or HttpStatusCode.Accepted => true,
            _ => false
        };

        /// <inheritdoc/>
        public TResult DeserializeBytes<TResult>(byte[] bytes) => JsonSerializer.Deserialize<TResult>(Encoding.UTF8.GetString(bytes));

        /// <inheritdoc/>
        public async Task<TResult> ProcessResponseAsync<TResult>(HttpResponseMessage responseMessage)
        {
            // Checked before the body is read, so a 401 never reaches deserialization.
            if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpAuthorizationException($"Invalid token! HttpStatusCode = {responseMessage.StatusCode}.");
            }
            var responseContentBytes = await responseMessage.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            // Only these three codes count as success. Any other status, including 204, goes down
            // the error path.
            if (IsHttpStatusOk(responseMessage.StatusCode))
            {
                return DeserializeBytes<TResult>(responseContentBytes);
            }

            var errorResponseException = await GetErrorInfo<TResult>(responseContentBytes, responseMessage);
            // This exact, case-sensitive text in the server's message is reported as an
            // authorization failure, the same as a 401.
            if (errorResponseException.Message.Contains("The deviceId field is required."))
            {
                throw new HttpAuthorizationException("The deviceId field is required.");
            }

            throw errorResponseException;
        }

        /// <summary>
        /// Any deserialization exception, or a body of JSON null, gives false.
        /// </summary>
        private bool TryGetErrorResponse(byte[] bytes, out ErrorResponse errorResponse)
        {
            try
            {
                errorResponse = DeserializeBytes<ErrorResponse>(bytes);
                return errorResponse is not null;
            }
            catch (Exception)
            {
                errorResponse = null;
                return false;
            }
        }

        private async Task<ErrorResponseException> GetErrorInfo<TResult>(byte[] bytes, HttpResponseMessage responseMessage)
        {
            try
            {
                if (!TryGetErrorResponse(bytes, out var errorResponse) || (string.IsNullOrEmpty(errorResponse.Message) && errorResponse.Errors is null))
                {
                    var responseMessageContent = await responseMessage.Content.ReadAsStringAsync();
                    return new ErrorResponseException($"Error receiving data: status code = {responseMessage.StatusCode}, reason = {responseMessage.ReasonPhrase}, response content: {responseMessageContent}");
                }
                // Example: Message "Invalid" with Errors {Name: [required, too long]} gives
                // Invalid, a newline, then Name: "required, too long". A null list prints as an
                // empty pair of quotes, and a null Message leaves the text starting with the
                // newline.
                string errorMessage = errorResponse.Message;
                if (errorResponse.Errors is not null)
                {
                    foreach (var error in errorResponse.Errors)
                    {
                        errorMessage += $"\n{error.Key}: \"{(error.Value is null ? null : string.Join(", ", error.Value))}\"";
                    }
                }
                return new ErrorResponseException(errorMessage);
            }
            catch (Exception ex)
            {
                var responseContentString = await responseMessage.Content.ReadAsStringAsync();
                return new ErrorResponseException($"Response message for {typeof(TResult).Name}: status code = {responseMessage.StatusCode}, reason = \"{responseMessage.ReasonPhrase}\", responseContent = \"{responseContentString}\", exceptionMessage = \"{ex.Message}\". Error while deserialize response content.");
            }
        }
    }
}
