using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using PosServer.Data.DTO.Exceptions;
using PosServer.Data.DTO.Requests;
using PosServer.Data.DTO.Responses;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;

namespace PosServer.Implementation.Services;

public class ServerConnectionService : IServerConnectionService, IDisposable
{
    private readonly ILogService _log;
    private readonly IServerConnectionHelper _serverConnectionHelper;
    
    private readonly HttpClient _baseHttpClient;
    private readonly HttpClient _authorizationHttpClient;

    private readonly AuthorizationRequest _authorizationRequest;
    private readonly string _baseUrl;
    private readonly string _authUrl;
    private readonly int _timeOutPerSec;

    private int _retryAuthAttempt;

    public ServerConnectionService(ILogService log, IServerConnectionHelper serverConnectionHelper)
    {
        _log = log;
        _serverConnectionHelper = serverConnectionHelper;
        _baseUrl = ImplementationProgram.ImplementationOptions.ServerBaseUrl;
        _authUrl = ImplementationProgram.ImplementationOptions.ServerAuthorizationUrl;
        _authorizationRequest = new AuthorizationRequest
        {
            ClientId = ImplementationProgram.ImplementationOptions.ServerClientId,
            ClientSecret = ImplementationProgram.ImplementationOptions.ServerClientSecret
        };

        _timeOutPerSec = ImplementationProgram.ImplementationOptions.ServerTimeout < 15 ? 15 : ImplementationProgram.ImplementationOptions.ServerTimeout;
        
        _authorizationHttpClient = serverConnectionHelper.CreateHttpClient(_authUrl, _timeOutPerSec);
        _baseHttpClient = serverConnectionHelper.CreateHttpClient(_baseUrl, _timeOutPerSec);
        
        Authorization();
    }

    private Task<AuthorizationResponse?> Authorization()
    {
        var auth = _serverConnectionHelper.GetAuthorizationBody(_authorizationRequest);
        var result = SendAsync<AuthorizationResponse>(
            "auth/realms/ZenvaNor/protocol/openid-connect/token", HttpMethod.Post, auth).ConfigureAwait(false).GetAwaiter().GetResult();
        
        _baseHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(result.TokenType, result.AccessToken);

        return Task.FromResult(result);
    }

    private async Task<TResult?> SendAsync<TResult>(string url, HttpMethod httpMethod, FormUrlEncodedContent formUrlEncodedContent)
    {
        try
        {
            _log.Info(nameof(ServerConnectionService), $"Request [{httpMethod.Method}]: \"{url}\"");
            var httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(_authorizationHttpClient.BaseAddress + url),
                Method = httpMethod,
                Content = formUrlEncodedContent
            };

            var response = await _authorizationHttpClient.SendAsync(httpRequestMessage).ConfigureAwait(false) ??
                       throw new HttpAuthorizationException($"{nameof(SendAsync)}<TResult> returned null. With url: {url}");

            _log.Info(nameof(ServerConnectionService), $"Response status code [{httpMethod.Method}][{url}]: {response.StatusCode}.");

            return await _serverConnectionHelper.ProcessResponseAsync<TResult?>(response) ?? default;
        }
        catch (HttpRequestException e)
        {
            _log.Error(e);
            return default;
        }
    }
    private async Task<TResult?> SendAsync<TResult, TObjectToSerialize>(string url, HttpMethod httpMethod, TObjectToSerialize objectToSerialize)
    {
        try
        {
            var jsonToSend = _serverConnectionHelper.JsonFormat(objectToSerialize);
            
            _log.Info(nameof(ServerConnectionService), $"Request [{httpMethod.Method}]: {url}");

            if (ImplementationProgram.ImplementationOptions.ApiLogEnabled)
            {
                _log.Info(nameof(ServerConnectionService), "Request body: " + jsonToSend);
            }


            var httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(_baseHttpClient.BaseAddress + url),
                Method = httpMethod,
                Content = new StringContent(jsonToSend, Encoding.UTF8, "application/json")
            };

            var response = await _baseHttpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
            var responseMessage = response ?? throw new ErrorResponseException($"{nameof(SendAsync)}<TResult, TObjectToSerialize> returned null. With url: {url}");
            var responseContent = await responseMessage.Content.ReadAsStringAsync();

            _log.Info(nameof(ServerConnectionService), $"Response status code [{httpMethod.Method}][{url}]: {responseMessage.StatusCode}.");
            if (ImplementationProgram.ImplementationOptions.ApiLogEnabled)
            {
                _log.Info(nameof(ServerConnectionService), "Response: " + responseContent);
            }

            
            var result = await _serverConnectionHelper.ProcessResponseAsync<TResult?>(responseMessage).ConfigureAwait(false);
            _retryAuthAttempt = 0;
            return result;
        }
        catch (HttpAuthorizationException e)
        {
            _log.Error(e);
            await Task.Delay(1000);
            _retryAuthAttempt++;
            if (_retryAuthAttempt > 5)
            {
                throw new HttpAuthorizationException($"Failed to obtain authorization token after {_retryAuthAttempt} attempts.");
            }
            await Authorization();
            return await SendAsync<TResult?, TObjectToSerialize>(url, httpMethod, objectToSerialize).ConfigureAwait(false);
        }
        catch (HttpRequestException e)
        {
            _log.Error(e);
            return default;
        }
    }
    private async Task<TResult?> SendAsync<TResult>(string url, HttpMethod httpMethod)
    {
        try
        {
            if (ImplementationProgram.ImplementationOptions.ApiLogEnabled)
            {
                _log.Info(nameof(ServerConnectionService), "Request [" + httpMethod.Method + "]: " + url);
            }
            
            var httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(_baseHttpClient.BaseAddress + url),
                Method = httpMethod
            };

            var response = await _baseHttpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
            var responseMessage = response ?? throw new ErrorResponseException($"{nameof(SendAsync)}<TResult, TObjectToSerialize> returned null. With url: {url}");
            var responseContent = await responseMessage.Content.ReadAsStringAsync();
            
            _log.Info(nameof(ServerConnectionService), $"Response status code [{httpMethod.Method}][{url}]: {responseMessage.StatusCode}.");
            if (ImplementationProgram.ImplementationOptions.ApiLogEnabled)
            {
                _log.Info(nameof(ServerConnectionService), "Response: " + responseContent);
            }
            
            var result = await _serverConnectionHelper.ProcessResponseAsync<TResult>(responseMessage).ConfigureAwait(false);
            _retryAuthAttempt = 0;
            return result;
        }
        catch (HttpAuthorizationException e)
        {
            _log.Error(e);
            await Task.Delay(1000);
            _retryAuthAttempt++;
            if (_retryAuthAttempt > 5)
            {
                throw new HttpAuthorizationException($"Failed to obtain authorization token after {_retryAuthAttempt} attempts.");
            }
            await Authorization();
            return await SendAsync<TResult?>(url, httpMethod).ConfigureAwait(false);
        }
        catch (HttpRequestException e)
        {
            _log.Error(e);
            return default;
        }
    }

    
    public async Task<TResult?> GetSettings<TRequest, TResult>(Guid terminalId)
    {
        _serverConnectionHelper.SetTerminalId(terminalId, _baseHttpClient);

        return await SendAsync<TResult>("sushiPoints/api/kitchens/device", HttpMethod.Get);
    }    
    public async Task<TResult?> UpdateSettings<TRequest, TResult>(Guid terminalId, TRequest body)
    {
        _serverConnectionHelper.SetTerminalId(terminalId, _baseHttpClient);
        
        return await SendAsync<TResult, TRequest>("updateSettings", HttpMethod.Post, body);
    }
    
    public async Task<TResult?> GetKitchens<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/kitchens/others", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetWarehouses<TResult>(int pageNumber)
    {
        return await SendAsync<TResult>($"sushiPoints/api/warehouses?pageNumber={pageNumber}&pageSize=50", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetUsers<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/employees", HttpMethod.Get);
    }
    
    public async Task<TResult?> CreateOrUpdatePersonalShift<TRequest, TResult>(Guid employeeId, TRequest body)
    {
        return await SendAsync<TResult, TRequest>($"sushiPoints/api/employees/{employeeId}/personalShifts", HttpMethod.Put, body);
    }
    
    public async Task<TResult?> GetDocumentTypes<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/documentTypes", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetDocumentTypeById<TResult>(int documentTypeId)
    {
        return await SendAsync<TResult>($"sushiPoints/api/documentTypes/{documentTypeId}", HttpMethod.Get);
    }
    
    public async Task<TResult?> SendDocument<TRequest, TResult>(TRequest body)
    {
        return await SendAsync<TResult, TRequest>("sushiPoints/api/documents", HttpMethod.Post, body);
    }
    
    public async Task<TResult?> GetProducts<TResult>(int pageNumber)
    {
        return await SendAsync<TResult>($"sushiPoints/api/products?pageNumber={pageNumber}&pageSize=50", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetProductsLists<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/internalProductLists", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetProductsListById<TResult>(int internalProductListId)
    {
        return await SendAsync<TResult>($"sushiPoints/api/internalProductLists/{internalProductListId}", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetStopList<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/stoppedProducts", HttpMethod.Get);
    }
    
    public async Task<TResult?> UpdateStopList<TRequest, TResult>(TRequest body)
    {
        return await SendAsync<TResult, TRequest>("sushiPoints/api/stoppedProducts", HttpMethod.Put, body);
    }
    
    public async Task<TResult?> GetProductsImages<TResult>(int pageNumber)
    {
        return await SendAsync<TResult>($"sushiPoints/api/images?pageNumber={pageNumber}&pageSize=50", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetProductsPrices<TResult>(int pageNumber)
    {
        return await SendAsync<TResult>($"sushiPoints/api/productPrices?pageNumber={pageNumber}&pageSize=50", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetOrders<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/orders", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetOrder<TResult>(Guid orderId)
    {
        return await SendAsync<TResult>($"sushiPoints/api/orders/{orderId}", HttpMethod.Get);
    }
    
    public async Task<TResult?> GetPrintableLabels<TResult>()
    {
        return await SendAsync<TResult>("sushiPoints/api/printableLabels", HttpMethod.Get);
    }


    public void Dispose()
    {
        _baseHttpClient?.Dispose();
        _authorizationHttpClient?.Dispose();
    }
}
