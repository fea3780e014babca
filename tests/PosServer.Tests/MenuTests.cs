using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Repository;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;
using PosServer.Implementation.Services;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class MenuTests(ModuleFixture module)
{
    private static readonly Guid Philadelphia = Guid.Parse("a0000000-0000-0000-0000-000000000001");
    private static readonly Guid California = Guid.Parse("a0000000-0000-0000-0000-000000000002");
    private static readonly Guid Rice = Guid.Parse("a0000000-0000-0000-0000-000000000004");

    [Fact]
    public async Task Menu_serves_the_enabled_menus_filtered_by_product_type_and_searches_by_name()
    {
        await using var terminal = await module.AuthorizedAsync();
        var menus = await MenusAsync(terminal);
        Assert.DoesNotContain(menus, m => m.GetProperty("externalId").GetInt32() == 2);
        var main = Assert.Single(menus, m => m.GetProperty("externalId").GetInt32() == 1);
        Assert.Equal("Основное меню", main.GetProperty("name").GetString());
        var menuId = main.GetProperty("id").GetGuid();
        Assert.Contains(Ids(main), id => id == Rice);

        var dishes = Assert.Single(await MenusAsync(terminal, new { productTypes = new[] { "Dish" } }), m => m.GetProperty("id").GetGuid() == menuId);
        Assert.Contains(Philadelphia, Ids(dishes));
        Assert.All(dishes.GetProperty("products").EnumerateArray(), p => Assert.Equal("Dish", p.GetProperty("type").GetString()));

        var byId = await terminal.CallAsync("menuById", new { menuId });
        Assert.Equal(1, byId.GetProperty("externalId").GetInt32());
        Assert.Equal(new[] { Rice }, Ids(await terminal.CallAsync("menuById", new { menuId, productTypes = new[] { "Prepared" } })));

        Assert.Equal(new[] { Philadelphia }, Ids(await terminal.CallAsync("search", new { menuId, query = "филадельфия" })));
        Assert.Empty(Ids(await terminal.CallAsync("search", new { menuId, query = "Ролл", productTypes = new[] { "Prepared" } })));
        Assert.Equal(new[] { Rice }, Ids(await terminal.CallAsync("search", new { menuId, query = "рис", productTypes = new[] { "Prepared" } })));

        var unknown = Guid.NewGuid();
        Assert.Equal(7404, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("menuById", new { menuId = unknown })));
        Assert.Equal(7404, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("search", new { menuId = unknown, query = "Ролл" })));
    }

    [Fact]
    public async Task A_menu_disabled_on_the_server_is_no_longer_served()
    {
        await using var terminal = await module.AuthorizedAsync();
        var stored = (await module.AdminAsync("/admin/store/internal_product_lists")).Single(l => l!["id"]!.GetValue<int>() == 2)!.AsObject();
        try
        {
            await SetEnabledAsync(stored, true);
            await ModuleFixture.SynchronizeAsync(terminal);
            var menuId = Assert.Single(await MenusAsync(terminal), m => m.GetProperty("externalId").GetInt32() == 2).GetProperty("id").GetGuid();
            Assert.Equal("Закупки", (await terminal.CallAsync("menuById", new { menuId })).GetProperty("name").GetString());

            await SetEnabledAsync(stored, false);
            await ModuleFixture.SynchronizeAsync(terminal);
            Assert.DoesNotContain(await MenusAsync(terminal), m => m.GetProperty("externalId").GetInt32() == 2);
            Assert.Equal(7405, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("menuById", new { menuId })));
            Assert.Equal(7405, await ModuleFixture.ErrorCodeAsync(() => terminal.CallAsync("search", new { menuId, query = "Лосось" })));
        }
        finally
        {
            (await module.StandIn.PostAsJsonAsync("/admin/store/internal_product_lists", stored)).EnsureSuccessStatusCode();
            await ModuleFixture.SynchronizeAsync(terminal);
        }
    }

    [Fact]
    public async Task UpdateStopList_sends_the_list_to_the_server_and_marks_the_product_stopped_in_the_menu()
    {
        await using var terminal = await module.AuthorizedAsync();
        await MenusAsync(terminal);
        try
        {
            var stoppedAt = DateTime.UtcNow;
            Assert.True((await terminal.CallAsync("updateStopList", new { stoppedProducts = new[] { new { productId = California, stoppedAt } } })).GetBoolean());

            var sent = (await module.AdminAsync("/admin/stoplist")).Last()!["body"]!["stopped_products"]!.AsArray();
            Assert.Equal(California, Guid.Parse(Assert.Single(sent)!["product_id"]!.GetValue<string>()));

            var products = (await MenusAsync(terminal)).SelectMany(m => m.GetProperty("products").EnumerateArray()).ToList();
            Assert.All(products.Where(p => p.GetProperty("id").GetGuid() == California), p => Assert.True(p.GetProperty("isStopped").GetBoolean()));
            Assert.All(products.Where(p => p.GetProperty("id").GetGuid() == Philadelphia), p => Assert.False(p.GetProperty("isStopped").GetBoolean()));

            var stopped = Assert.Single((await terminal.CallAsync("stopList")).GetProperty("entities").EnumerateArray());
            Assert.Equal(California, stopped.GetProperty("productId").GetGuid());
            Assert.Equal("Ролл Калифорния", stopped.GetProperty("name").GetString());
        }
        finally
        {
            Assert.True((await terminal.CallAsync("updateStopList", new { stoppedProducts = Array.Empty<object>() })).GetBoolean());
        }
        Assert.Empty((await module.AdminAsync("/admin/stoplist")).Last()!["body"]!["stopped_products"]!.AsArray());
        Assert.DoesNotContain((await MenusAsync(terminal)).SelectMany(m => m.GetProperty("products").EnumerateArray()), p => p.GetProperty("isStopped").GetBoolean());
    }

    [Fact]
    public void The_repository_deletes_and_finds_a_menu_an_order_and_a_stop_list_within_one_terminals_record()
    {
        var repository = (RepositoryService)ServiceFactory.ResolveService<IRepositoryService>();
        Guid terminal = Guid.NewGuid(), other = Guid.NewGuid();
        Menu NewMenu() => new() { Id = Guid.NewGuid(), ExternalId = 1, Name = "Меню", IsDefault = true, IsEnabled = true, Products = [], Groups = [] };
        var (kept, deleted) = (NewMenu(), NewMenu());
        repository.AddOrUpdateMenu(terminal, [kept, deleted]);
        Assert.True(repository.ContainsMenu(terminal, deleted.Id));
        repository.DeleteMenuById(terminal, deleted.Id);
        Assert.False(repository.ContainsMenu(terminal, deleted.Id));
        Assert.True(repository.ContainsMenu(terminal, kept.Id));

        var order = new PosOrder { Id = Guid.NewGuid(), OrderStatus = OrderStatus.Available, ExternalId = 1, CreatedAt = DateTime.Now, CollectBefore = DateTime.Now, Items = [] };
        repository.AddOrUpdateOrder(terminal, order);
        repository.DeleteOrderById(terminal, order.Id);
        Assert.Null(repository.GetOrderById(terminal, order.Id));

        foreach (var id in new[] { terminal, other })
            repository.AddOrUpdateStoppedProducts(id, new StopListEntity { LastUpdate = DateTime.Now, Entities = [], Status = SendingStatus.NotSend });
        repository.DeleteStopList(terminal);
        Assert.False(repository.ContainsStopList(terminal));
        Assert.True(repository.ContainsStopList(other));
    }

    private async Task SetEnabledAsync(JsonObject list, bool enabled)
    {
        var copy = list.DeepClone().AsObject();
        copy["is_enabled"] = enabled;
        (await module.StandIn.PostAsJsonAsync("/admin/store/internal_product_lists", copy)).EnsureSuccessStatusCode();
    }


    private static async Task<List<JsonElement>> MenusAsync(Terminal terminal, object parameters = null) =>
        (await terminal.CallAsync("menu", parameters)).GetProperty("entities").EnumerateArray().ToList();

    private static List<Guid> Ids(JsonElement menuOrProducts) =>
        (menuOrProducts.ValueKind == JsonValueKind.Array ? menuOrProducts : menuOrProducts.GetProperty("products"))
            .EnumerateArray().Select(p => p.GetProperty("id").GetGuid()).ToList();

}
