using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class CatalogTests(ModuleFixture module)
{
    private static readonly string[] Catalogs = ["DocumentTypes", "Employees", "Nomenclature", "Labels", "Documents", "Quests", "Notifications", "Warehouses"];
    private static readonly string[] FromServer = ["DocumentTypes", "Employees", "Nomenclature", "Labels", "Warehouses"];

    [Fact]
    public async Task Synchronization_dates_every_catalog_and_pushes_catalogUpdated_to_an_authorized_terminal()
    {
        await using var terminal = await module.AuthorizedAsync();
        var started = await ModuleFixture.SynchronizeAsync(terminal);

        var pushed = new HashSet<string>();
        while (!Catalogs.All(pushed.Contains))
        {
            var catalog = (await terminal.NextPushAsync("catalogUpdated")).GetProperty("params");
            Assert.NotEqual(JsonValueKind.Null, catalog.GetProperty("date").ValueKind);
            pushed.Add(catalog.GetProperty("name").GetString());
        }

        var info = (await terminal.CallAsync("synchronizationInfo")).EnumerateArray()
            .ToDictionary(c => c.GetProperty("name").GetString(), c => c.GetProperty("date"));
        Assert.All(Catalogs, name => Assert.NotEqual(JsonValueKind.Null, info[name].ValueKind));
        Assert.All(FromServer, name => Assert.True(info[name].GetDateTime() >= started, name));
    }

    [Fact]
    public async Task Users_come_from_the_server_and_a_pin_finds_its_employee_or_is_refused()
    {
        await using var terminal = await module.AuthorizedAsync();
        var users = (await terminal.CallAsync("users")).GetProperty("entities").EnumerateArray().ToList();
        Assert.Contains(users, u => u.GetProperty("pin_code").GetString() == "1111" && u.GetProperty("name").GetString() == "Иванов Иван");

        var employee = await terminal.CallAsync("userByPin", new { pin = "1111" });
        Assert.Equal(Guid.Parse("e0000000-0000-0000-0000-000000000001"), employee.GetProperty("id").GetGuid());

        var unknownPin = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("userByPin", new { pin = "no such pin" }));
        Assert.Equal(3404, unknownPin.Code);
        Assert.Contains("no such pin", unknownPin.Message);
        Assert.Equal(3404, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("personalSessionOpened", new { pin = "no such pin" })));
        Assert.Equal(3404, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("openPersonalSession", new { pin = "no such pin" })));
    }

    [Fact]
    public async Task A_personal_session_opens_a_shift_on_the_server_and_closes_only_with_a_control_inventory_of_today()
    {
        var id = Guid.NewGuid();
        var pin = Random.Shared.Next(100000, 999999).ToString();
        (await module.StandIn.PostAsJsonAsync("/admin/store/employees", new { id, name = "Тестов Тест", pin_code = pin })).EnsureSuccessStatusCode();
        try
        {
            await using var terminal = await module.AuthorizedAsync();
            await terminal.CallAsync("documentTypes");
            await terminal.CallAsync("menu");

            Assert.Equal(id, (await terminal.CallAsync("openPersonalSession", new { pin })).GetProperty("id").GetGuid());
            var opened = Assert.Single(await ShiftsAsync(id));
            Assert.NotNull(opened["body"]!["open_date"]);
            Assert.Null(opened["body"]!["close_date"]);
            Assert.True((await terminal.CallAsync("personalSessionOpened", new { pin })).GetBoolean());

            Assert.Equal(id, (await terminal.CallAsync("openPersonalSession", new { pin })).GetProperty("id").GetGuid());
            Assert.Single(await ShiftsAsync(id));

            var documents = (await terminal.CallAsync("documents")).GetProperty("entities").EnumerateArray();
            if (!documents.Any(d => d.GetProperty("posDocumentType").GetString() == "ControlInventory" && d.GetProperty("createDate").GetDateTime().Date == DateTime.Today))
            {
                Assert.Equal(4604, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("closePersonalSession", new { employeeId = id })));
                Assert.True((await terminal.CallAsync("personalSessionOpened", new { pin })).GetBoolean());
                var inventory = await terminal.CallAsync("createControlInventory");
                Assert.Equal("ControlInventory", inventory.GetProperty("posDocumentType").GetString());
                Assert.Equal(DateTime.Today, inventory.GetProperty("createDate").GetDateTime().Date);
            }

            Assert.True((await terminal.CallAsync("closePersonalSession", new { employeeId = id })).GetBoolean());
            var shifts = await ShiftsAsync(id);
            Assert.Equal(2, shifts.Count);
            var closed = shifts.Single(s => s!["body"]!["close_date"] != null)!["body"]!;
            // The close time is local, as the open time is.
            Assert.Equal(closed["open_date"]!.GetValue<DateTime>().Kind, closed["close_date"]!.GetValue<DateTime>().Kind);
            Assert.False((await terminal.CallAsync("personalSessionOpened", new { pin })).GetBoolean());
            Assert.Equal(3504, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("closePersonalSession", new { employeeId = id })));

            // With no shift open anywhere, today's control inventory is not sent.
            var controlInventory = (await terminal.CallAsync("documents")).GetProperty("entities").EnumerateArray()
                .First(d => d.GetProperty("posDocumentType").GetString() == "ControlInventory" && d.GetProperty("createDate").GetDateTime().Date == DateTime.Today);
            Assert.Equal(3504, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("send", new { documentId = controlInventory.GetProperty("id").GetGuid() })));
        }
        finally
        {
            await module.StandIn.DeleteAsync($"/admin/store/employees/{id}");
        }
    }

    [Fact]
    public async Task Kitchens_warehouses_document_types_and_labels_come_from_the_server()
    {
        await using var terminal = await module.AuthorizedAsync();
        Assert.Contains(await EntitiesAsync(terminal, "kitchens"), k => k.GetProperty("id").GetInt32() == 2 && k.GetProperty("name").GetString() == "Кухня на Мира");
        var warehouses = await EntitiesAsync(terminal, "warehouses");
        Assert.Contains(warehouses, w => w.GetProperty("id").GetInt32() == 3 && w.GetProperty("name").GetString() == "Заготовочный цех");
        Assert.Contains(await EntitiesAsync(terminal, "documentTypes"), t => t.GetProperty("id").GetInt32() == 2
            && t.GetProperty("document_purpose").GetString() == "ShipmentFromStorage" && t.GetProperty("warehouse").GetProperty("id").GetInt32() == 1);
        Assert.Contains(await EntitiesAsync(terminal, "labels"), l => l.GetProperty("id").GetInt32() == 2
            && l.GetProperty("name").GetString() == "Расширенная 58x60" && l.GetProperty("zpl_code").GetString().StartsWith("^XA"));
    }

    [Fact]
    public async Task SetLabel_matches_by_id_or_by_name_and_refuses_an_unknown_label()
    {
        await using var terminal = await module.AuthorizedAsync();
        await terminal.CallAsync("labels");
        var original = (await terminal.CallAsync("terminal")).GetProperty("templateLabel");
        try
        {
            Assert.True((await terminal.CallAsync("setLabel", new { id = 2, name = (string)null })).GetBoolean());
            Assert.Equal(2, await TemplateIdAsync(terminal));

            Assert.True((await terminal.CallAsync("setLabel", new { id = -1, name = "Стандартная 58x40" })).GetBoolean());
            Assert.Equal(1, await TemplateIdAsync(terminal));

            Assert.Equal(6504, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("setLabel", new { id = 999, name = "Нет такой" })));
            Assert.Equal(1, await TemplateIdAsync(terminal));
        }
        finally
        {
            if (original.ValueKind == JsonValueKind.Object)
                await terminal.CallAsync("setLabel", new { id = original.GetProperty("id").GetInt32(), name = (string)null });
        }
    }


    private async Task<List<JsonNode>> ShiftsAsync(Guid employeeId) =>
        (await module.AdminAsync("/admin/shifts")).Where(s => s!["employee_id"]!.GetValue<string>() == employeeId.ToString()).ToList();

    private static async Task<List<JsonElement>> EntitiesAsync(Terminal terminal, string method) =>
        (await terminal.CallAsync(method)).GetProperty("entities").EnumerateArray().ToList();

    private static async Task<int> TemplateIdAsync(Terminal terminal) =>
        (await terminal.CallAsync("terminal")).GetProperty("templateLabel").GetProperty("id").GetInt32();

}
