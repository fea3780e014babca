// Example host: the host's part for the module and no more. It reads the module's options from
// implementation-options.json beside it, initializes ImplementationProgram, extracts the archive a
// version change hands over, and serves every request (web sockets on) through Invoke.
using System.Text.Json;
using PosServer.Data.General.DTOs;
using PosServer.Host;

var options = JsonSerializer.Deserialize<ImplementationOptions>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "implementation-options.json")));
var app = await ModuleHost.StartAsync(options, args);
await app.WaitForShutdownAsync();
