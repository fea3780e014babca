using System.Text.Json;
using Microsoft.AspNetCore.Http;
using PosServer.Data.DTO.UI;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;

namespace PosServer.Implementation.Services;

internal class UiService : IUiService
{
    private readonly ILogService _log;
    
    public UiService(ILogService log)
    {
        _log = log;
    }

    public async Task ServeStaticFiles(HttpContext context)
    {
        var defaultFile = "index.html";
        var indexPath = Path.Combine(CoreData.UiPath, defaultFile);
        var filePath = !string.IsNullOrEmpty(context.Request.Path.Value) &&
                       !context.Request.Path.Value.EndsWith('/')
            ? Path.Combine(CoreData.UiPath, context.Request.Path.Value.TrimStart('/') ?? defaultFile)
            : indexPath;


        if (File.Exists(filePath))
        {
            var contentType = GetContentType(Path.GetExtension(filePath).ToLowerInvariant());
            context.Response.ContentType = contentType;
            context.Response.StatusCode = 200;
            await using var fileStream = File.OpenRead(filePath);
            await fileStream.CopyToAsync(context.Response.Body);
        }
        else if (File.Exists(indexPath))
        {
            context.Response.ContentType = "text/html";
            context.Response.StatusCode = 200;
            await using var fileStream = File.OpenRead(indexPath);
            await fileStream.CopyToAsync(context.Response.Body);
        }
        else
        {
            context.Response.StatusCode = 404;
            await context.Response.WriteAsync("File not found");
            _log.Warn("File not found: " + filePath);
        }
    }

    // Update config with correct url
    public void UpdateConfig()
    {
        //Get app-config.json for update with valid url
        var path = Path.Combine(CoreData.UiPath!, "assets", "app-config.json");
        if (!File.Exists(path))
        {
            return;
        }

        var config = JsonSerializer.Deserialize<UiConfig>(File.ReadAllText(path));
        if (config == null)
        {
            throw new NullReferenceException("Ui config not found.");
        }

        config.WsUrl = ImplementationProgram.ImplementationOptions.WebSocketRedirectUrl.EndsWith('/') ? ImplementationProgram.ImplementationOptions.WebSocketRedirectUrl.Replace("http", "ws") + "ws" : ImplementationProgram.ImplementationOptions.WebSocketRedirectUrl.Replace("http", "ws") + "/ws";
        
        var options = new JsonSerializerOptions
        {
            WriteIndented = true
        };
        var res = JsonSerializer.Serialize(config, options);

        File.WriteAllText(path, res);
    }

    
    // Content types based on file extensions
    private static string GetContentType(string extension) =>
        extension switch
        {
            ".html" => "text/html",
            ".htm" => "text/html",
            ".css" => "text/css",
            ".js" => "application/javascript",
            ".json" => "application/json",
            ".png" => "image/png",
            ".jpg" => "image/jpeg",
            ".jpeg" => "image/jpeg",
            ".gif" => "image/gif",
            ".svg" => "image/svg+xml",
            ".ico" => "image/x-icon",
            ".woff" => "font/woff",
            ".woff2" => "font/woff2",
            ".ttf" => "font/ttf",
            ".eot" => "application/vnd.ms-fontobject",
            ".otf" => "font/otf",
            ".txt" => "text/plain",
            ".xml" => "application/xml",
            ".pdf" => "application/pdf",
            _ => "application/octet-stream" // Default fallback for unknown types
        };
}
