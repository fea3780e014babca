/*
 * Hosts the module inside an ASP.NET Core pipeline. InitializeAsync sets culture and encodings,
 * stores the options, builds the service container and resolves services. Invoke then sends each
 * HTTP request either to the WebSocket handler or to the static UI files. InitializeAsync must
 * finish before Invoke runs, because Invoke logs through _log and serves through _uiService, and
 * both are assigned there. Version changes raised by the main handler are passed on through this
 * class's own ChangeVersion event, and Dispose tears down the service container.
 */
using System.Net.WebSockets;
using Microsoft.AspNetCore.Http;
using PosServer.Data.General.DTOs;
using PosServer.Data.General.Interfaces;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;
using System.Globalization;
using System.Text;

namespace PosServer.Implementation;

public class ImplementationProgram : IImplementation
{
    private ILogService _log;
    private IUiService _uiService;

    public event EventHandler<(string, Version)> ChangeVersion;

    /// <summary>
    /// Static so that other types, such as the catalog update timer, can read the options stored by
    /// InitializeAsync; it stays null until then.
    /// </summary>
    public static ImplementationOptions ImplementationOptions { get; private set; }
    
    public async Task Invoke(HttpContext context)
    {
        try
        {
            if (context.WebSockets.IsWebSocketRequest)
            {
                _log.Info("Processing of the received message has begun...");

                // A handler is resolved for each connection, and this await lasts for as long as
                // the handler keeps the socket open.
                var socket = await context.WebSockets.AcceptWebSocketAsync();

                var worker = ServiceFactory.ResolveService<IWebSocketHandler>();

                await worker.HandleWebSocketConnection(socket);
                
                _log.Info("Message successfully processed.");
            }
            else
                await _uiService.ServeStaticFiles(context);
        }
        catch (Exception e)
        {
            _log.Error(e);
            // Rethrows after logging so the host still sees the failure.
            throw;
        }
    }

    public async Task InitializeAsync(
        ImplementationOptions options)
    {
        try
        {
            // Sets both the calling thread's culture and the default for threads created later, so
            // formatting matches on every thread.
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ru-RU");
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("ru-RU");
            // Label printing encodes ZPL as windows-1251, which needs the code pages provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            ImplementationOptions = options;

            ServiceFactory.Initialize();

            _log = ServiceFactory.ResolveService<ILogService>();
            _uiService = ServiceFactory.ResolveService<IUiService>();

            _uiService.UpdateConfig();

            // Links the main handler's ChangeVersion event to ChangeVersionInvoke below; this runs
            // only after the services above have been resolved.
            ServiceFactory.ResolveService<IMainHandler>().ChangeVersion += ChangeVersionInvoke;

            _log.Info("Implementation successfully started.");
        }
        catch (Exception e)
        {
            // A failure before _log was resolved is not logged here; it still reaches the caller.
            _log?.Error(e);
            throw;
        }
    }

    private void ChangeVersionInvoke(object sender, (string, Version) e)
    {
        // Passes the handler's version change on to whoever subscribed to this module, if anyone.
        ChangeVersion?.Invoke(sender, e);
    }

    public void Dispose()
    {
        ServiceFactory.Dispose();
        GC.SuppressFinalize(this);
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
