/*
 * A disposable manager that loads or unloads an implementation, disposes its instance, removes old
 * versions, and handles HTTP contexts given the next request delegate.
 */
using Microsoft.AspNetCore.Http;

namespace PosServer.Data.General.Interfaces;

public interface IImplementationHandler : IDisposable
{
    void RemoveOldVersions();
    void LoadImplementation();
    Task<bool> LoadImplementation(string pathToImplementationDir);
    Task DisposeInstance();
    Task UnloadImplementation();
    Task HandleContext(RequestDelegate next, HttpContext httpContext);
}
