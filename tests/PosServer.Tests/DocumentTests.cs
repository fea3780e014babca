using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Implementation.Core;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class DocumentTests(ModuleFixture module)
{
    private static readonly Guid Philadelphia = Product(1), California = Product(2), Miso = Product(3), Rice = Product(4);
    private static readonly string[] Names = ["Ролл Филадельфия", "Ролл Калифорния", "Суп Мисо", "Рис для суши"];

    private static Guid Product(int n) => Guid.Parse($"a0000000-0000-0000-0000-00000000000{n}");

    private static string Name(Guid product) => Names[int.Parse(product.ToString()[^1..]) - 1];

    private static object Line(Guid id, decimal amount, string type = "Dish") =>
        new { product_id = id, amount, name = Name(id), isWeight = false, isNeedSend = true, isNeedPrint = true, type };

    private static Task<JsonElement> Add(Terminal terminal, object parameters) => terminal.CallAsync("addOrUpdate", parameters);

    private static Task<JsonElement> Send(Terminal terminal, JsonElement document) => terminal.CallAsync("send", new { documentId = Id(document) });

    private static Task Refused(int code, Terminal terminal, object parameters) => ModuleFixture.Fails(code, () => Add(terminal, parameters));

    private static Task<JsonElement> Selling(Terminal terminal, params object[] products) =>
        Add(terminal, new { documentTypeId = 1, documentPurpose = "Selling", products });

    private static Task<JsonElement> Storage(Terminal terminal) => Add(terminal,
        new { documentTypeId = 2, documentPurpose = "ShipmentFromStorage", products = new[] { Line(Rice, 1.5m, "Prepared") }, warehouseId = 1 });

    private static Task<JsonElement> Movement(Terminal terminal) => Add(terminal,
        new { documentTypeId = 4, documentPurpose = "ShipmentToProduction", products = new[] { Line(Rice, 1, "Prepared") }, targetKitchenId = 2 });

    /// <summary>Puts a new order on the stand-in and lets the module fetch it.</summary>
    private async Task<string> OrderAsync(Terminal terminal, params (Guid Id, int Amount)[] items)
    {
        var id = Guid.NewGuid();
        (await module.StandIn.PostAsJsonAsync("/admin/store/orders", new
        {
            id, external_id = Random.Shared.Next(100_000, 999_999), created_at = DateTime.UtcNow, collect_before = DateTime.UtcNow.AddDays(1),
            items = items.Select(i => new { id = i.Id, name = Name(i.Id), amount = i.Amount, price = 100 })
        })).EnsureSuccessStatusCode();
        await terminal.CallAsync("orderById", new { orderId = id });
        return id.ToString();
    }

    private static async Task<string> OrderStatus(Terminal terminal, string orderId) =>
        Text(await terminal.CallAsync("orderById", new { orderId }), "orderStatus");

    private static Guid Id(JsonElement document) => document.GetProperty("id").GetGuid();

    private static string Text(JsonElement document, string property) => document.GetProperty(property).GetString();

    private static List<Guid> ProductIds(JsonElement document, string property = "products") =>
        document.GetProperty(property).EnumerateArray().Select(p => p.GetProperty("product_id").GetGuid()).ToList();

    private static async Task<List<Guid>> Listed(Terminal terminal, string status) =>
        (await terminal.CallAsync("documents", new { statuses = new[] { status } })).GetProperty("entities").EnumerateArray().Select(Id).ToList();


    /// <summary>Runs the action and gives the texts the stand-in printer received meanwhile, once count of them are complete.</summary>
    private async Task<List<string>> PrintedBy(Func<Task> action, int count)
    {
        var last = (await module.AdminAsync("/admin/labels")).Select(l => (int)l!["id"]).DefaultIfEmpty(0).Max();
        await action();
        var labels = await ModuleFixture.EventuallyAsync(() => module.AdminAsync("/admin/labels"),
            all => all.Count(l => (int)l!["id"] > last && (bool)l["closed"]) >= count);
        return labels.Where(l => (int)l!["id"] > last).Select(l => (string)l!["text"]).ToList();
    }

    private async Task<JsonNode> PostedBodyAsync(JsonElement sent) => (await module.AdminAsync("/admin/documents"))
        .Single(d => (string)d!["id"] == sent.GetProperty("externalId").GetGuid().ToString())!["body"];

    [Fact]
    public async Task AddOrUpdate_creates_documents_by_purpose_and_they_are_listed()
    {
        await using var terminal = await module.LabelledAsync();
        object[] products = [Line(Rice, 1.5m, "Prepared")];

        await Refused(400, terminal, new { documentTypeId = 2, documentPurpose = "ShipmentFromStorage", products });
        var inventory = await Storage(terminal);
        Assert.Equal("Inventory", Text(inventory, "posDocumentType"));
        Assert.Equal(1, inventory.GetProperty("warehouse_id").GetInt32());

        await Refused(400, terminal, new { documentTypeId = 4, documentPurpose = "ShipmentToProduction", products });
        var movement = await Movement(terminal);
        Assert.Equal("ProductionMovement", Text(movement, "posDocumentType"));
        Assert.Equal(2, movement.GetProperty("target_kitchen_id").GetInt32());

        var selling = await Selling(terminal, Line(Philadelphia, 2));
        Assert.Equal("Selling", Text(selling, "posDocumentType"));

        var unsent = await Listed(terminal, "NotSend");
        Assert.All(new[] { inventory, movement, selling }, d => Assert.Contains(Id(d), unsent));
        Assert.Equal([Philadelphia], ProductIds(await terminal.CallAsync("documentById", new { documentId = Id(selling) })));
    }

    [Fact]
    public async Task AddOrUpdate_refuses_a_call_without_what_a_document_needs()
    {
        await using var terminal = await module.LabelledAsync();
        object[] products = [Line(Philadelphia, 1)];

        await Refused(400, terminal, new { documentPurpose = "Selling", products });
        await Refused(400, terminal, new { documentTypeId = 1, products });
        await Refused(400, terminal, new { documentTypeId = 1, documentPurpose = "Selling" });
        await Refused(9504, terminal, new { documentTypeId = 1, documentPurpose = "ShipmentFromStorage", products, warehouseId = 1 });
        await ModuleFixture.Fails(7407, () => Selling(terminal));
        var unknownId = Guid.NewGuid();
        var unknownDocument = await Assert.ThrowsAsync<RpcException>(() => terminal.CallAsync("documentById", new { documentId = unknownId }));
        Assert.Equal(4406, unknownDocument.Code);
        Assert.Contains(unknownId.ToString(), unknownDocument.Message);
    }

    [Fact]
    public async Task An_unsent_document_gets_new_products_and_other_documents_are_refused()
    {
        await using var terminal = await module.LabelledAsync();
        var document = await Selling(terminal, Line(Philadelphia, 1));
        var documentId = Id(document).ToString();

        Assert.Equal(Id(document), Id(await Add(terminal, new { documentId, products = new[] { Line(California, 3) } })));
        Assert.Equal([California], ProductIds(await terminal.CallAsync("documentById", new { documentId })));

        object[] products = [Line(Miso, 1)];
        await Refused(7407, terminal, new { documentId, products = Array.Empty<object>() });
        await Refused(12400, terminal, new { documentId = "document", products });
        await Refused(4406, terminal, new { documentId = Guid.NewGuid().ToString(), products });
        await Refused(4900, terminal, new { documentId = Id(await Movement(terminal)).ToString(), products });
        await Send(terminal, document);
        await Refused(4900, terminal, new { documentId, products });
    }

    [Fact]
    public async Task Send_posts_a_selling_document_prints_its_labels_and_marks_it_Send()
    {
        await using var terminal = await module.LabelledAsync();
        var document = await Selling(terminal, Line(Philadelphia, 2), Line(Miso, 1));
        JsonElement sent = default;

        var labels = await PrintedBy(async () => sent = await Send(terminal, document), 2);
        Assert.Equal("Send", Text(sent, "sendingStatus"));
        Assert.Equal("Printed", Text(sent, "printStatus"));
        var posted = await PostedBodyAsync(sent);
        Assert.Equal(1, (int)posted["document_type_id"]);
        Assert.Equal([Philadelphia, Miso], posted["document_products"]!.AsArray().Select(p => Guid.Parse((string)p!["product_id"])));
        Assert.Contains(labels, l => l.StartsWith("^XA") && l.Contains(Name(Philadelphia)));
        Assert.Contains(labels, l => l.Contains(Name(Miso)));
        await ModuleFixture.Fails(4402, () => Send(terminal, document));
        Assert.Contains(Id(document), await Listed(terminal, "Send"));

        // A line the server knows but the menu lacks is left for a reprint, and the lines after it still print.
        var missing = new { product_id = Guid.NewGuid(), amount = 1m, name = "Нет в меню", isWeight = false, isNeedSend = true, isNeedPrint = true, type = "Dish" };
        (await module.StandIn.PostAsJsonAsync("/admin/store/products", new { id = missing.product_id, ident = "D-404", missing.name, missing.type })).EnsureSuccessStatusCode();
        var partly = await Selling(terminal, missing, Line(California, 1));
        var printed = await PrintedBy(async () => partly = await Send(terminal, partly), 1);
        (await module.StandIn.DeleteAsync($"/admin/store/products/{missing.product_id}")).EnsureSuccessStatusCode();
        Assert.Equal("Send", Text(partly, "sendingStatus"));
        Assert.Equal("IsNeeded", Text(partly, "printStatus"));
        Assert.Equal([missing.product_id], ProductIds(partly, "notPrintedProducts"));
        Assert.Contains(Name(California), Assert.Single(printed));
    }

    [Fact]
    public async Task A_document_the_server_does_not_accept_is_stored_as_Error_and_resent_later()
    {
        await using var terminal = await module.LabelledAsync();
        var document = await Selling(terminal, Line(Miso, 1));
        var documentType = (await module.AdminAsync("/admin/store/document_types")).Single(t => (int)t!["id"] == 1);
        var received = (await module.AdminAsync("/admin/documents")).Count;

        (await module.StandIn.DeleteAsync("/admin/store/document_types/1")).EnsureSuccessStatusCode();
        JsonElement sent;
        try
        {
            sent = await Send(terminal, document);
            var refusedAgain = Assert.Single(await ServiceFactory.ResolveService<IMainHandler>().ResendDocuments([Id(document)]));
            Assert.Equal("Error", refusedAgain.SendingStatus.ToString());
        }
        finally { (await module.StandIn.PostAsJsonAsync("/admin/store/document_types", documentType)).EnsureSuccessStatusCode(); }

        Assert.Equal("Error", Text(sent, "sendingStatus"));
        Assert.Equal(JsonValueKind.Null, sent.GetProperty("externalId").ValueKind);
        Assert.Contains((await module.AdminAsync("/admin/documents")).Skip(received), d => d!["id"] == null && d["rejected"] != null);
        Assert.Contains(Id(document), await Listed(terminal, "Error"));

        // What the resend timer runs on each pass, once the server accepts the document again.
        var resent = Assert.Single(await ServiceFactory.ResolveService<IMainHandler>().ResendDocuments([Id(document)]));
        Assert.Equal("Send", resent.SendingStatus.ToString());
        Assert.NotNull(resent.ExternalId);
        Assert.Contains((await module.AdminAsync("/admin/documents")).Skip(received), d => (Guid?)d!["id"] == resent.ExternalId);
    }

    [Fact]
    public async Task CreateControlInventory_collects_todays_sent_dishes_into_one_document_a_day()
    {
        await using var terminal = await module.LabelledAsync();
        await Send(terminal, await Selling(terminal, Line(California, 4), Line(Rice, 1, "Prepared")));

        var inventory = await terminal.CallAsync("createControlInventory");
        Assert.Equal("ControlInventory", Text(inventory, "posDocumentType"));
        Assert.Equal("NotSend", Text(inventory, "sendingStatus"));
        Assert.Equal(1, inventory.GetProperty("warehouse_id").GetInt32());
        var line = Assert.Single(inventory.GetProperty("products").EnumerateArray(), p => p.GetProperty("product_id").GetGuid() == California);
        Assert.Equal(0, line.GetProperty("amount").GetDecimal());
        Assert.Equal("Unknow", Text(line, "cookingStatus"));
        Assert.DoesNotContain(Rice, ProductIds(inventory));
        Assert.Equal(Id(inventory), Id(await terminal.CallAsync("createControlInventory")));
    }

    [Fact]
    public async Task Reprint_prints_failed_lines_and_closes_the_order_and_the_printer_takes_a_sticker_and_calibration()
    {
        await using var terminal = await module.LabelledAsync();
        var orderId = await OrderAsync(terminal, (Philadelphia, 1), (Miso, 2));
        var document = await Add(terminal, new { documentTypeId = 1, orderId });
        var kitchen = (await module.AdminAsync("/admin/store/kitchens")).Single(k => (int)k!["id"] == 1)!.AsObject();
        var offline = kitchen.DeepClone().AsObject();
        offline["printer_port"] = 1;

        JsonElement sent;
        (await module.StandIn.PostAsJsonAsync("/admin/store/kitchens", offline)).EnsureSuccessStatusCode();
        try
        {
            await (await module.AuthorizedAsync()).DisposeAsync();
            sent = await Send(terminal, document);
            Assert.False((await terminal.CallAsync("printSticker", new { documentProduct = Line(Philadelphia, 1) })).GetBoolean());
        }
        finally
        {
            (await module.StandIn.PostAsJsonAsync("/admin/store/kitchens", kitchen)).EnsureSuccessStatusCode();
            await (await module.AuthorizedAsync()).DisposeAsync();
        }
        Assert.Equal("Send", Text(sent, "sendingStatus"));
        Assert.Equal("IsNeeded", Text(sent, "printStatus"));
        Assert.Equal([Philadelphia, Miso], ProductIds(sent, "notPrintedProducts"));
        Assert.Equal("Cooked", await OrderStatus(terminal, orderId));

        JsonElement reprinted = default;
        var labels = await PrintedBy(async () => reprinted = await terminal.CallAsync("reprint", new { documentId = Id(document) }), 2);
        Assert.Equal("Printed", Text(reprinted, "printStatus"));
        Assert.Empty(ProductIds(reprinted, "notPrintedProducts"));
        Assert.Contains(labels, l => l.Contains(Name(Philadelphia)));
        Assert.Contains(labels, l => l.Contains(Name(Miso)));
        Assert.Equal("Cancelled", await OrderStatus(terminal, orderId));
        await ModuleFixture.Fails(4704, async () => await terminal.CallAsync("reprint", new { documentId = Id(await Storage(terminal)) }));

        var sticker = await PrintedBy(async () => Assert.True((await terminal.CallAsync("printSticker", new { documentProduct = Line(California, 1) })).GetBoolean()), 1);
        Assert.Contains(Name(California), Assert.Single(sticker));
        var calibration = await PrintedBy(async () => Assert.True((await terminal.CallAsync("calibrate")).GetBoolean()), 1);
        Assert.Equal("~JC", Assert.Single(calibration));
    }
}
