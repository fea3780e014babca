using System.IO.Compression;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;
using PosServer.Implementation.Services;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class HubTests(ModuleFixture module)
{
    private static readonly Guid RollId = Guid.Parse("a0000000-0000-0000-0000-000000000001");
    private static readonly Guid SalmonId = Guid.Parse("a0000000-0000-0000-0000-000000000005");

    /// <summary>An authorized terminal, once the module has joined the hub (it does so only after registration).</summary>
    private async Task<Terminal> ConnectedAsync()
    {
        var connections = await ModuleFixture.EventuallyAsync(() => module.AdminAsync("/admin/connections"), c => c.Count > 0, 60);
        Assert.NotEmpty(connections);
        return await module.AuthorizedAsync();
    }

    private static async Task<JsonElement> NextNotificationAsync(Terminal terminal, Func<JsonElement, bool> match)
    {
        while (true)
        {
            var info = (await terminal.NextPushAsync("notification")).GetProperty("params");
            if (match(info))
                return info;
        }
    }

    private static Func<JsonElement, bool> OfType(string type) => n => n.GetProperty("type").GetString() == type;

    private static async Task<List<Guid>> NotificationIdsAsync(Terminal terminal, params string[] types) =>
        (await terminal.CallAsync("notifications", types.Length == 0 ? null : new { notificationTypes = types }))
        .GetProperty("entities").EnumerateArray().Select(n => n.GetProperty("id").GetGuid()).ToList();

    [Fact]
    public async Task A_server_notification_is_stored_and_pushed_with_the_importance_of_its_severity()
    {
        await using var terminal = await ConnectedAsync();
        foreach (var (severity, importance) in new[] { ("NonCritical", "Info"), ("TopLevelCritical", "WarningEnded") })
        {
            var title = $"{severity} {Guid.NewGuid()}";
            await module.PushAsync("OnNotification", new { severity, title, content = "Kitchen closes at 20:00" });

            var pushed = await NextNotificationAsync(terminal, n => n.GetProperty("title").GetString() == title);
            Assert.Equal(importance, pushed.GetProperty("importance").GetString());
            Assert.Equal(severity == "NonCritical" ? "Info" : "WarningEnded", pushed.GetProperty("type").GetString());
            Assert.Equal("Kitchen closes at 20:00", pushed.GetProperty("data").GetString());
            Assert.Contains(pushed.GetProperty("id").GetGuid(), await NotificationIdsAsync(terminal));
        }
    }

    [Fact]
    public async Task Notifications_are_listed_by_type_until_confirmed_and_confirmed_only_once()
    {
        await using var terminal = await ConnectedAsync();
        var title = $"Confirm {Guid.NewGuid()}";
        await module.PushAsync("OnNotification", new { severity = "NonCritical", title, content = "" });
        var id = (await NextNotificationAsync(terminal, n => n.GetProperty("title").GetString() == title)).GetProperty("id").GetGuid();

        Assert.Contains(id, await NotificationIdsAsync(terminal, "Info"));
        Assert.DoesNotContain(id, await NotificationIdsAsync(terminal, "Daily", "ActOfCooking"));

        Assert.True((await terminal.CallAsync("confirmNotification", new { notificationId = id })).GetBoolean());
        Assert.DoesNotContain(id, await NotificationIdsAsync(terminal));
        var again = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("confirmNotification", new { notificationId = id }));
        Assert.Equal(13405, again.Code);
        var unknown = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("confirmNotification", new { notificationId = Guid.NewGuid() }));
        Assert.Equal(13404, unknown.Code);
    }

    [Fact]
    public async Task A_catalog_event_refreshes_that_catalog_from_the_server()
    {
        await using var terminal = await ConnectedAsync();
        var original = (await module.AdminAsync("/admin/store/document_types")).Single(t => (int)t!["id"]! == 3)!.AsObject();
        var changed = original.DeepClone().AsObject();
        changed["name"] = $"Акт списания {Guid.NewGuid()}";

        async Task<string> NameAfterEventAsync(JsonObject record)
        {
            (await module.StandIn.PostAsJsonAsync("/admin/store/document_types", record)).EnsureSuccessStatusCode();
            await module.PushAsync("OnSystemEvent", new { system_event = "DocumentTypeUpdated", payload = "3", raised_at = DateTime.Now });
            var types = await ModuleFixture.EventuallyAsync(() => terminal.CallAsync("documentTypes"),
                t => t.GetProperty("entities").EnumerateArray().Any(d => d.GetProperty("name").GetString() == (string)record["name"]));
            return types.GetProperty("entities").EnumerateArray().Single(d => d.GetProperty("id").GetInt32() == 3).GetProperty("name").GetString();
        }

        try
        {
            Assert.Equal((string)changed["name"], await NameAfterEventAsync(changed));
        }
        finally
        {
            Assert.Equal((string)original["name"], await NameAfterEventAsync(original));
        }
    }

    [Fact]
    public async Task Product_list_and_order_events_notify_only_with_an_id_they_resolve()
    {
        await using var terminal = await ConnectedAsync();
        var productId = Guid.NewGuid();
        await module.PushAsync("OnSystemEvent", new { system_event = "InternalProductListUpdated", payload = "not an id", raised_at = DateTime.Now });
        await module.PushAsync("OnSystemEvent", new { system_event = "InternalProductListCreated", payload = productId.ToString(), raised_at = DateTime.Now });
        var product = await NextNotificationAsync(terminal, OfType("ProductChanged"));
        Assert.Equal(productId, product.GetProperty("data").GetGuid());
        Assert.Equal("Action", product.GetProperty("importance").GetString());

        var orderId = Guid.Parse("c0000000-0000-0000-0000-000000000001");
        await module.PushAsync("OnSystemEvent", new { system_event = "OrderCreated", payload = Guid.NewGuid().ToString(), raised_at = DateTime.Now });
        await module.PushAsync("OnSystemEvent", new { system_event = "OrderCreated", payload = orderId.ToString(), raised_at = DateTime.Now });
        Assert.Equal(orderId, (await NextNotificationAsync(terminal, OfType("OrderChanged"))).GetProperty("data").GetGuid());
    }

    [Fact]
    public async Task A_cooking_task_for_an_enabled_list_gives_a_cooking_document_and_a_notification()
    {
        await using var terminal = await ConnectedAsync();
        await module.PushAsync("OnNewTask", new { type = 1, internal_product_list_id = 2 });
        await module.PushAsync("OnNewTask", new { type = 1, internal_product_list_id = 1 });

        var pushed = await NextNotificationAsync(terminal, OfType("ActOfCooking"));
        Assert.Equal("Quest", pushed.GetProperty("importance").GetString());
        var document = await terminal.CallAsync("documentById", new { documentId = pushed.GetProperty("data").GetGuid() });
        Assert.Equal("QuestActOfCooking", document.GetProperty("posDocumentType").GetString());
        Assert.Equal("NotSend", document.GetProperty("sendingStatus").GetString());
        var products = document.GetProperty("products").EnumerateArray().ToList();
        Assert.DoesNotContain(products, p => p.GetProperty("product_id").GetGuid() == SalmonId);
        var roll = products.Single(p => p.GetProperty("product_id").GetGuid() == RollId);
        Assert.Equal(1m, roll.GetProperty("amount").GetDecimal());
        Assert.Equal("CookingWork", roll.GetProperty("cookingStatus").GetString());
    }

    [Fact]
    public async Task An_inventory_task_gives_an_inventory_document_of_its_periodicity_and_a_notification()
    {
        await using var terminal = await ConnectedAsync();
        foreach (var (periodicity, type, purpose) in new[] { (0, "Daily", "DailyInventory"), (1, "Instant", "MonthlyInventory") })
        {
            await module.PushAsync("OnNewTask", new { type = 0, internal_product_list_id = 1, periodicity });

            var pushed = await NextNotificationAsync(terminal, OfType(type));
            Assert.Equal("Quest", pushed.GetProperty("importance").GetString());
            var document = await terminal.CallAsync("documentById", new { documentId = pushed.GetProperty("data").GetGuid() });
            Assert.Equal(purpose, document.GetProperty("posDocumentType").GetString());
            Assert.Equal(1, document.GetProperty("warehouse_id").GetInt32());
            var roll = document.GetProperty("products").EnumerateArray().Single(p => p.GetProperty("product_id").GetGuid() == RollId);
            Assert.Equal(0m, roll.GetProperty("amount").GetDecimal());
        }
    }

    [Fact]
    public async Task An_update_downloads_the_version_from_the_repository_and_the_host_extracts_it()
    {
        await using var terminal = await ConnectedAsync();
        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
            $"../../../../../stubs/PosServer.StandIn/bin/{configuration}/net10.0/repo/Implementation"));
        var archive = Path.Combine(repo, "Implementation_9.9.9.zip");
        var downloaded = Path.Combine(Directory.GetCurrentDirectory(), "Updates", "Implementation_9.9.9.zip");
        var extracted = Path.Combine(AppContext.BaseDirectory, "Updates", "9.9.9");
        void Clean()
        {
            foreach (var file in new[] { archive, downloaded }.Where(File.Exists))
                File.Delete(file);
            if (Directory.Exists(extracted))
                Directory.Delete(extracted, true);
        }

        Clean();
        try
        {
            var staged = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.zip");
            using (var zip = ZipFile.Open(staged, ZipArchiveMode.Create))
            {
                await using (var writer = new StreamWriter(zip.CreateEntry("version.txt").Open()))
                    await writer.WriteAsync("9.9.9");
                await using (var payload = zip.CreateEntry("payload.bin", CompressionLevel.NoCompression).Open())
                    payload.Write(RandomNumberGenerator.GetBytes(6 << 20));
            }
            Directory.CreateDirectory(repo);
            File.Move(staged, archive);

            // Another instance ending, as at the end of a scope, leaves the module's downloads working.
            new DownloadService(ServiceFactory.ResolveService<ILogService>()).Dispose();
            await module.PushAsync("OnUpdate", new { version = "9.9.9" });

            var files = await ModuleFixture.EventuallyAsync(() => Task.FromResult(Directory.Exists(extracted)
                ? Directory.GetFiles(extracted, "version.txt", SearchOption.AllDirectories) : []), f => f.Length > 0, 90);
            Assert.Equal("9.9.9", File.ReadAllText(Assert.Single(files)));
            Assert.Equal(new FileInfo(archive).Length, new FileInfo(downloaded).Length);
        }
        finally
        {
            Clean();
        }
    }

    [Fact]
    public async Task A_ping_from_the_hub_is_answered_with_a_pong_carrying_the_device_id()
    {
        await using var terminal = await ConnectedAsync();
        var since = DateTime.UtcNow;
        await module.PushAsync("Ping");

        var pongs = await ModuleFixture.EventuallyAsync(() => module.AdminAsync("/admin/pongs"),
            p => p.Any(x => (DateTime)x!["received_at"]! >= since));
        var pong = pongs.Last(x => (DateTime)x!["received_at"]! >= since)!["message"]!;
        Assert.Equal(ModuleFixture.TerminalId, Guid.Parse((string)pong["device_id"]!));
        Assert.False(string.IsNullOrEmpty((string)pong["client_version"]));
    }
}
