using Microsoft.AspNetCore.Http;

namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Serves the terminal UI files and points the UI's config at the module's web socket address.
/// </summary>
public interface IUiService
{
    Task ServeStaticFiles(HttpContext context);
    void UpdateConfig();
}
