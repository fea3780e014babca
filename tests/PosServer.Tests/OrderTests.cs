using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class OrderTests(ModuleFixture module)
{
    private static readonly Guid Philadelphia = Guid.Parse("a0000000-0000-0000-0000-000000000001");
    private static readonly Guid Miso = Guid.Parse("a0000000-0000-0000-0000-000000000003");
    private static readonly Guid Salmon = Guid.Parse("a0000000-0000-0000-0000-000000000005");

    /// <summary>Puts a new order on the stand-in (by default one line of an enabled list's product); the module has not seen it yet.</summary>
    private async Task<(Guid Id, int Number)> AddOrderAsync(DateTime collectBefore, params Guid[] products)
    {
        var id = Guid.NewGuid();
        var number = Random.Shared.Next(100_000, 999_999);
        var items = (products.Length == 0 ? [Philadelphia] : products).Select((p, i) => new { id = p, name = $"Line {i}", amount = i + 2, price = 100 });
        (await module.StandIn.PostAsJsonAsync("/admin/store/orders",
            new { id, external_id = number, created_at = DateTime.UtcNow, collect_before = collectBefore, items })).EnsureSuccessStatusCode();
        return (id, number);
    }

    /// <summary>A new order the module has fetched, as the id addOrUpdate takes.</summary>
    private async Task<string> FetchedOrderAsync(Terminal terminal, params Guid[] products)
    {
        var (id, _) = await AddOrderAsync(DateTime.UtcNow.AddDays(1), products);
        await terminal.CallAsync("orderById", new { orderId = id });
        return id.ToString();
    }

    private static async Task<string> StatusAsync(Terminal terminal, object orderId) =>
        (await terminal.CallAsync("orderById", new { orderId })).GetProperty("orderStatus").GetString();

    private static async Task<List<Guid>> OrderIdsAsync(Terminal terminal, params string[] statuses) =>
        (await terminal.CallAsync("orders", new { statuses })).GetProperty("entities").EnumerateArray().Select(o => o.GetProperty("id").GetGuid()).ToList();

    private static Task<JsonElement> FromOrder(Terminal terminal, string orderId, int documentTypeId = 1) =>
        terminal.CallAsync("addOrUpdate", new { documentTypeId, orderId });


    [Fact]
    public async Task An_order_fetched_by_id_is_listed_and_can_be_cancelled_only_while_Available()
    {
        await using var terminal = await module.AuthorizedAsync();
        await terminal.CallAsync("menu");
        var (id, number) = await AddOrderAsync(DateTime.UtcNow.AddDays(1));

        var order = await terminal.CallAsync("orderById", new { orderId = id });
        Assert.Equal("Available", order.GetProperty("orderStatus").GetString());
        Assert.Equal(number, order.GetProperty("externalId").GetInt32());
        Assert.Equal(Philadelphia, Assert.Single(order.GetProperty("items").EnumerateArray()).GetProperty("id").GetGuid());
        Assert.Contains(id, await OrderIdsAsync(terminal, "Available"));

        var changed = await terminal.CallAsync("changeOrderStatus", new { orderId = id });
        Assert.Equal("Cancelled", changed.GetProperty("orderStatus").GetString());
        Assert.DoesNotContain(id, await OrderIdsAsync(terminal, "Available"));
        Assert.Contains(id, await OrderIdsAsync(terminal, "Cancelled"));
        Assert.Equal("Cancelled", await StatusAsync(terminal, id));
        await ModuleFixture.Fails(11403, () => terminal.CallAsync("changeOrderStatus", new { orderId = id }));
    }

    [Fact]
    public async Task A_cancelled_order_whose_collect_before_day_has_passed_is_no_longer_listed()
    {
        await using var terminal = await module.AuthorizedAsync();
        await terminal.CallAsync("menu");
        var (id, _) = await AddOrderAsync(DateTime.UtcNow.AddDays(-2));
        await terminal.CallAsync("orderById", new { orderId = id });
        Assert.Contains(id, await OrderIdsAsync(terminal));

        await terminal.CallAsync("changeOrderStatus", new { orderId = id });

        Assert.DoesNotContain(id, await OrderIdsAsync(terminal));
    }

    [Fact]
    public async Task An_order_neither_held_nor_on_the_server_is_refused_with_its_code()
    {
        await using var terminal = await module.AuthorizedAsync();
        await terminal.CallAsync("menu");
        var unknown = Guid.NewGuid();

        await ModuleFixture.Fails(5406, () => terminal.CallAsync("orderById", new { orderId = unknown }));
        await ModuleFixture.Fails(5404, () => terminal.CallAsync("changeOrderStatus", new { orderId = unknown }));
    }

    [Fact]
    public async Task A_document_made_from_an_order_carries_it_and_its_sending_closes_the_order()
    {
        await using var terminal = await module.LabelledAsync();
        var orderId = await FetchedOrderAsync(terminal, Philadelphia, Miso);

        var document = await FromOrder(terminal, orderId);
        var documentId = document.GetProperty("id").GetGuid();
        Assert.Equal(orderId, document.GetProperty("orderId").GetString());
        Assert.Equal([Philadelphia, Miso], document.GetProperty("products").EnumerateArray().Select(p => p.GetProperty("product_id").GetGuid()));
        Assert.Equal(2, document.GetProperty("products")[0].GetProperty("amount").GetDecimal());
        var order = await terminal.CallAsync("orderById", new { orderId });
        Assert.Equal("InProgress", order.GetProperty("orderStatus").GetString());
        Assert.Equal(documentId, order.GetProperty("documentId").GetGuid());

        var sent = await terminal.CallAsync("send", new { documentId });
        Assert.Equal("Send", sent.GetProperty("sendingStatus").GetString());
        var posted = (await module.AdminAsync("/admin/documents")).Single(d => (string)d!["id"] == sent.GetProperty("externalId").GetString());
        Assert.Equal(orderId, (string)posted!["body"]!["order_id"]);
        Assert.Equal("Cancelled", await StatusAsync(terminal, orderId));

        var foreign = await FetchedOrderAsync(terminal, Salmon);
        await ModuleFixture.Fails(9504, () => FromOrder(terminal, foreign, 2));
        await ModuleFixture.Fails(7604, () => FromOrder(terminal, foreign));
        Assert.Equal("Available", await StatusAsync(terminal, foreign));
        await ModuleFixture.Fails(12400, () => FromOrder(terminal, "order"));
        await ModuleFixture.Fails(5406, () => FromOrder(terminal, Guid.NewGuid().ToString()));
        var taken = await FetchedOrderAsync(terminal);
        await FromOrder(terminal, taken);
        await ModuleFixture.Fails(5503, () => FromOrder(terminal, taken));
    }
}
