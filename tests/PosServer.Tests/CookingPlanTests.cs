using System.Text.Json;
using Xunit;

namespace PosServer.Tests;

[Collection("module")]
public class CookingPlanTests(ModuleFixture module)
{
    private static readonly Guid CaliforniaId = Guid.Parse("a0000000-0000-0000-0000-000000000002");
    private static readonly Guid CaliforniaGroupId = Guid.Parse("b0000000-0000-0000-0000-000000000001");
    private static readonly string[] Periods = ["Morning", "Noon", "Evening", "LateEvening"];

    private static object Line(decimal amount, string cookingStatus) => new
    {
        product_id = CaliforniaId, amount, name = "Ролл Калифорния", isWeight = false, isNeedSend = true, isNeedPrint = true,
        type = "Dish", cookingStatus, parentId = CaliforniaGroupId
    };

    /// <summary>A new selling document with one line, as the terminal makes it after choosing a label.</summary>
    private static async Task<Guid> SellingDocumentAsync(Terminal terminal, decimal amount, string cookingStatus = "Unknow")
    {
        await terminal.CallAsync("menu");
        await terminal.CallAsync("setLabel", new { id = 1, name = "Стандартная 58x40" });
        var document = await terminal.CallAsync("addOrUpdate",
            new { documentTypeId = 1, documentPurpose = "Selling", products = new[] { Line(amount, cookingStatus) } });
        return document.GetProperty("id").GetGuid();
    }

    private static async Task<Dictionary<string, decimal>> CookedAsync(Terminal terminal, DateTime date)
    {
        var items = await terminal.CallAsync("cookingPlan", new { date = date.ToString("yyyy-MM-dd") });
        var item = items.EnumerateArray().FirstOrDefault(i => i.GetProperty("id").GetGuid() == CaliforniaId);
        if (item.ValueKind == JsonValueKind.Undefined)
            return Periods.ToDictionary(p => p, _ => 0m);
        Assert.Equal("Роллы", item.GetProperty("groupName").GetString());
        var cooked = Periods.ToDictionary(p => p, p => item.GetProperty("cookedItems").GetProperty(p).GetDecimal());
        Assert.Equal(cooked.Values.Sum(), item.GetProperty("fact").GetDecimal());
        return cooked;
    }

    private static string PeriodOf(DateTime completed) => completed.TimeOfDay.TotalHours switch
    {
        <= 12 => "Morning",
        <= 15 => "Noon",
        <= 18 => "Evening",
        _ => "LateEvening"
    };

    [Fact]
    public async Task A_sent_selling_document_counts_once_in_the_period_of_its_completion_and_only_on_its_day()
    {
        await using var terminal = await module.AuthorizedAsync();
        var before = await CookedAsync(terminal, DateTime.Today);
        var documentId = await SellingDocumentAsync(terminal, 3);
        var sent = await terminal.CallAsync("send", new { documentId });
        var period = PeriodOf(sent.GetProperty("completedDate").GetDateTime());

        var after = await CookedAsync(terminal, DateTime.Today);
        foreach (var p in Periods)
            Assert.Equal(before[p] + (p == period ? 3 : 0), after[p]);
        Assert.Equal(after, await CookedAsync(terminal, DateTime.Today));

        var yesterday = await terminal.CallAsync("cookingPlan", new { date = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") });
        Assert.DoesNotContain(yesterday.EnumerateArray(), i => i.GetProperty("id").GetGuid() == CaliforniaId);
    }

    [Fact]
    public async Task An_unsent_document_is_not_planned_and_its_line_toggles_between_cooked_and_in_work()
    {
        await using var terminal = await module.AuthorizedAsync();
        var before = await CookedAsync(terminal, DateTime.Today);
        var documentId = await SellingDocumentAsync(terminal, 2);
        Assert.Equal(before, await CookedAsync(terminal, DateTime.Today));

        foreach (var expected in new[] { "Cooked", "CookingWork", "Cooked" })
        {
            var status = await terminal.CallAsync("updateCookingStatus", new { documentId, productId = CaliforniaId });
            Assert.Equal(expected, status.GetString());
            var line = (await terminal.CallAsync("documentById", new { documentId })).GetProperty("products").EnumerateArray()
                .Single(p => p.GetProperty("product_id").GetGuid() == CaliforniaId);
            Assert.Equal(expected, line.GetProperty("cookingStatus").GetString());
        }

        var noDocument = await Assert.ThrowsAsync<RpcException>(() =>
            terminal.CallAsync("updateCookingStatus", new { documentId = Guid.NewGuid(), productId = CaliforniaId }));
        Assert.Equal(4406, noDocument.Code);
        var noLine = await Assert.ThrowsAsync<RpcException>(() =>
            terminal.CallAsync("updateCookingStatus", new { documentId, productId = Guid.NewGuid() }));
        Assert.Equal(7504, noLine.Code);
    }
}
