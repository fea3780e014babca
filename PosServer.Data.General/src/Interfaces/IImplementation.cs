/*
 * A disposable component configured from ImplementationOptions; it handles HTTP contexts and
 * raises an event carrying the old and next versions.
 */
using Microsoft.AspNetCore.Http;
using PosServer.Data.General.DTOs;

namespace PosServer.Data.General.Interfaces;

public interface IImplementation : IDisposable
{
    event EventHandler<(string old, Version next)> ChangeVersion;
    Task InitializeAsync(ImplementationOptions options);
    Task Invoke(HttpContext httpContext);
}
