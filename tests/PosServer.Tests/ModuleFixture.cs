using System.Diagnostics;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using PosServer.Data.General.DTOs;
using PosServer.Host;
using Xunit;

namespace PosServer.Tests;

[CollectionDefinition("module")]
public class ModuleCollection : ICollectionFixture<ModuleFixture>;

/// <summary>
/// One module per run, hosted as the example host hosts it, against the stand-in server started as its own
/// program. The terminal is registered once, here; the first registration's answer is kept for its test.
/// </summary>
public sealed class ModuleFixture : IAsyncLifetime
{
    public const string StandInUrl = "http://127.0.0.1:5181";
    public const string HostUrl = "http://127.0.0.1:5191";
    public const int PrinterPort = 9191;
    public const string MachineName = "POS-1";
    public static readonly Guid TerminalId = Guid.Parse("11111111-1111-1111-1111-111111111111");

    private Process _standIn;
    private WebApplication _host;

    public HttpClient StandIn { get; } = new() { BaseAddress = new Uri(StandInUrl) };
    public HttpClient Host { get; } = new() { BaseAddress = new Uri(HostUrl) };
    public int AuthorizationBeforeRegistrationCode { get; private set; }
    public JsonElement Registration { get; private set; }

    /// <summary>The sign a terminal computes: hex SHA1 of its machine name and the module's check string.</summary>
    public static string Sign(string machineName) =>
        Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(machineName + "CHECK_STRING_PLACEHOLDER")));

    public async Task InitializeAsync()
    {
        var storage = Path.Combine(AppContext.BaseDirectory, "EntitiesStorage");
        if (Directory.Exists(storage))
            Directory.Delete(storage, true);

        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var standIn = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
            $"../../../../../stubs/PosServer.StandIn/bin/{configuration}/net10.0/PosServer.StandIn.dll"));
        _standIn = Process.Start(new ProcessStartInfo("dotnet", [standIn, "--urls", StandInUrl, $"--StandIn:PrinterPort={PrinterPort}"])
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        });
        _standIn!.OutputDataReceived += (_, _) => { };
        _standIn.BeginOutputReadLine();
        _standIn.BeginErrorReadLine();
        for (var i = 0; ; i++)
        {
            try { (await StandIn.GetAsync("/admin/labels")).EnsureSuccessStatusCode(); break; }
            catch (HttpRequestException) when (i < 100) { await Task.Delay(200); }
        }
        var kitchen = (await AdminAsync("/admin/store/kitchens"))[0]!.AsObject();
        kitchen["printer_port"] = PrinterPort;
        (await StandIn.PostAsJsonAsync("/admin/store/kitchens", kitchen)).EnsureSuccessStatusCode();

        var options = JsonSerializer.Deserialize<ImplementationOptions>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "implementation-options.json"))
                .Replace("127.0.0.1:5080", new Uri(StandInUrl).Authority).Replace("127.0.0.1:5090", new Uri(HostUrl).Authority));
        _host = await ModuleHost.StartAsync(options, ["--urls", HostUrl]);

        await using var terminal = await ConnectAsync();
        try { await terminal.CallAsync("authorization", new { machineName = MachineName, sign = Sign(MachineName) }); }
        catch (RpcException e) { AuthorizationBeforeRegistrationCode = e.Code; }
        Registration = await terminal.CallAsync("registration", new { terminalId = TerminalId, machineName = MachineName, sign = Sign(MachineName) });
    }

    public Task<Terminal> ConnectAsync() => Terminal.ConnectAsync(HostUrl.Replace("http", "ws") + "/ws");

    /// <summary>A connection that has authorized, as a terminal does after its registration.</summary>
    public async Task<Terminal> AuthorizedAsync()
    {
        var terminal = await ConnectAsync();
        await terminal.CallAsync("authorization", new { machineName = MachineName, sign = Sign(MachineName) });
        return terminal;
    }

    /// <summary>An authorized terminal with the catalogs held and the first label chosen.</summary>
    public async Task<Terminal> LabelledAsync()
    {
        var terminal = await AuthorizedAsync();
        // The synchronizations at the start write back the terminal they read, dropping a label chosen meanwhile.
        var registered = (await terminal.CallAsync("terminal")).GetProperty("registerDate").GetDateTime();
        if (registered.AddSeconds(10) - DateTime.Now is { Ticks: > 0 } wait)
            await Task.Delay(wait);
        await terminal.CallAsync("menu");
        await terminal.CallAsync("documentTypes");
        await terminal.CallAsync("labels");
        Assert.True((await terminal.CallAsync("setLabel", new { id = 1, name = (string)null })).GetBoolean());
        return terminal;
    }

    /// <summary>Starts a synchronization and waits until the terminal stores its result; gives the time it started.</summary>
    public static async Task<DateTime> SynchronizeAsync(Terminal terminal)
    {
        var started = DateTime.Now;
        Assert.True((await terminal.CallAsync("synchronization")).GetBoolean());
        var info = await EventuallyAsync(() => terminal.CallAsync("synchronizationInfo"), Synchronized);
        Assert.True(Synchronized(info), "The synchronization did not finish.");
        return started;

        bool Synchronized(JsonElement catalogs) => catalogs.EnumerateArray().Any(c => c.GetProperty("name").GetString() == "Nomenclature"
            && c.GetProperty("date").ValueKind == JsonValueKind.String && c.GetProperty("date").GetDateTime() >= started);
    }

    /// <summary>The module's error code for a call that must be refused.</summary>
    public static async Task<int> ErrorCodeAsync(Func<Task> call) => (await Assert.ThrowsAsync<RpcException>(call)).Code;

    public static async Task Fails(int code, Func<Task> call) => Assert.Equal(code, await ErrorCodeAsync(call));

    public async Task<JsonArray> AdminAsync(string path) => (await StandIn.GetFromJsonAsync<JsonNode>(path))!.AsArray();

    public async Task PushAsync(string method, object payload = null)
    {
        HttpContent content = payload == null ? new StringContent("") : JsonContent.Create(payload);
        (await StandIn.PostAsync($"/admin/push/{method}", content)).EnsureSuccessStatusCode();
    }

    /// <summary>Polls until the condition holds (the module works in the background), or fails after the timeout.</summary>
    public static async Task<T> EventuallyAsync<T>(Func<Task<T>> read, Func<T, bool> condition, int seconds = 30)
    {
        var until = DateTime.UtcNow.AddSeconds(seconds);
        while (true)
        {
            var value = await read();
            if (condition(value) || DateTime.UtcNow > until)
                return value;
            await Task.Delay(250);
        }
    }

    public async Task DisposeAsync()
    {
        if (_host != null)
            await _host.StopAsync();
        _standIn?.Kill(true);
        _standIn?.WaitForExit();
    }
}
