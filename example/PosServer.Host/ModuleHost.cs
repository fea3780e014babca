using PosServer.Data.General.DTOs;
using PosServer.FileManager;
using PosServer.Implementation;

namespace PosServer.Host;

/// <summary>
/// Loads the module the way a host does and serves it on Kestrel (127.0.0.1 unless --urls says otherwise).
/// </summary>
public static class ModuleHost
{
    public static async Task<WebApplication> StartAsync(ImplementationOptions options, string[] args)
    {
        var module = new ImplementationProgram();
        module.ChangeVersion += async (_, change) =>
        {
            Console.WriteLine($"Version {change.Item2} downloaded: {change.Item1}");
            await new FileManagerService().ExtractFiles(change.Item1,
                Path.Combine(AppContext.BaseDirectory, "Updates", change.Item2.ToString()));
        };
        await module.InitializeAsync(options);

        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5090");
        var app = builder.Build();
        app.UseWebSockets();
        app.Run(module.Invoke);
        await app.StartAsync();
        return app;
    }
}
