using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class UiTests(ModuleFixture module)
{
    [Fact]
    public async Task The_host_serves_the_terminal_page_for_its_root_and_for_unknown_paths()
    {
        var index = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "implementation", "wwwroot", "index.html"));
        foreach (var path in new[] { "/", "/orders/42" })
        {
            using var response = await module.Host.GetAsync(path);
            response.EnsureSuccessStatusCode();
            Assert.Equal("text/html", response.Content.Headers.ContentType!.MediaType);
            Assert.Equal(index, await response.Content.ReadAsStringAsync());
        }
    }

    [Fact]
    public async Task The_start_writes_the_socket_address_into_the_served_config()
    {
        const string socket = "ws://127.0.0.1:5191/ws";
        var file = Path.Combine(AppContext.BaseDirectory, "implementation", "wwwroot", "assets", "app-config.json");
        Assert.True(File.GetLastWriteTime(file) >= System.Diagnostics.Process.GetCurrentProcess().StartTime);
        Assert.Equal(socket, JsonDocument.Parse(await File.ReadAllTextAsync(file)).RootElement.GetProperty("wsUrl").GetString());

        using var response = await module.Host.GetAsync("/assets/app-config.json");
        response.EnsureSuccessStatusCode();
        Assert.Equal("application/json", response.Content.Headers.ContentType!.MediaType);
        Assert.Equal(socket, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("wsUrl").GetString());
    }
}
