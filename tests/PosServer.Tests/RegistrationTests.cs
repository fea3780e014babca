using System.Net.WebSockets;
using PosServer.Implementation.Handlers;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class RegistrationTests(ModuleFixture module)
{
    [Fact]
    public async Task Registration_stores_the_terminal_with_its_kitchen_and_is_refused_a_second_time()
    {
        Assert.Equal(1424, module.AuthorizationBeforeRegistrationCode);
        Assert.Equal(ModuleFixture.TerminalId, module.Registration.GetProperty("id").GetGuid());
        Assert.Equal(1, module.Registration.GetProperty("kitchenInfo").GetProperty("id").GetInt32());
        Assert.Equal("SAP-0001", module.Registration.GetProperty("kitchenInfo").GetProperty("hoster_sap_id").GetString());

        await using var terminal = await module.ConnectAsync();
        var again = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("registration",
            new { terminalId = ModuleFixture.TerminalId, machineName = ModuleFixture.MachineName, sign = ModuleFixture.Sign(ModuleFixture.MachineName) }));
        Assert.Equal(1423, again.Code);
    }

    [Fact]
    public async Task A_wrong_sign_is_answered_with_an_error_and_the_connection_closed()
    {
        await using var terminal = await module.ConnectAsync();
        var error = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("authorization",
            new { machineName = ModuleFixture.MachineName, sign = ModuleFixture.Sign("another machine") }));
        Assert.Equal(500, error.Code);
        await terminal.Closed.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task Authorization_gives_the_terminal_and_opens_ping_and_terminal()
    {
        await using var terminal = await module.ConnectAsync();
        await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("ping"));
        await terminal.Closed.WaitAsync(TimeSpan.FromSeconds(10));

        await using var authorized = await module.AuthorizedAsync();
        Assert.True((await authorized.CallAsync("ping")).GetBoolean());
        // A terminal's answer to a push (a frame without "method") does not end the connection.
        await authorized.SendAsync(new { jsonrpc = "2.0", id = Guid.NewGuid(), result = true });
        Assert.True((await authorized.CallAsync("ping")).GetBoolean());
        Assert.Equal(ModuleFixture.TerminalId, (await authorized.CallAsync("terminal")).GetProperty("id").GetGuid());

        // A connection that has closed is no longer among the module's connections.
        await (await module.AuthorizedAsync()).DisposeAsync();
        var connections = await ModuleFixture.EventuallyAsync(() => Task.FromResult(WebsocketHandler.ExternalConnections.Values.ToList()),
            c => c.All(x => x.WebSocket.State == WebSocketState.Open), 10);
        Assert.All(connections, c => Assert.Equal(WebSocketState.Open, c.WebSocket.State));
    }
}
