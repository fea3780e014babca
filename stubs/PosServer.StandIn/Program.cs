// Stands in for the central Pos-Server that PosServer.Implementation calls: OAuth token endpoint, sushiPoints REST API,
// SignalR hub and update repository (the label printer is Printer.cs, the database Store.cs).
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.FileProviders;
using PosServer.StandIn;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var settings = builder.Configuration.GetSection("StandIn");
var clientId = settings["ClientId"] ?? throw new InvalidOperationException("StandIn:ClientId is not configured.");
var clientSecret = settings["ClientSecret"] ?? throw new InvalidOperationException("StandIn:ClientSecret is not configured.");
var tokenLifetime = settings.GetValue("TokenLifetimeSeconds", 300);
var repoFolder = Path.Combine(AppContext.BaseDirectory, settings["RepositoryFolder"] ?? "repo/Implementation");
Directory.CreateDirectory(repoFolder);
foreach (var url in (builder.Configuration["urls"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
    if (new Uri(url.Replace("*", "any").Replace("+", "any")) is var uri && !uri.IsLoopback)
        throw new InvalidOperationException($"The stand-in binds to loopback addresses only, not {url}.");

var store = new Store(Path.Combine(AppContext.BaseDirectory, settings["SeedFile"] ?? "seed.json"));
var tokens = new ConcurrentDictionary<string, DateTime>();
builder.Services.AddSingleton(store);
builder.Services.AddSingleton<PrinterListener>();
builder.Services.AddHostedService(sp => sp.GetRequiredService<PrinterListener>());
builder.Services.AddSignalR().AddJsonProtocol(o => o.PayloadSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower);

var app = builder.Build();

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(repoFolder),
    RequestPath = "/repo/Implementation",
    ServeUnknownFileTypes = true,
    DefaultContentType = "application/octet-stream"
});
app.UseRouting();

// OAuth 2 client credentials (Keycloak path).
app.MapPost("/auth/realms/ZenvaNor/protocol/openid-connect/token", async (HttpRequest request) =>
{
    if (!request.HasFormContentType)
        return Results.Json(new { error = "invalid_request", error_description = "A form body is expected." }, statusCode: 400);
    var form = await request.ReadFormAsync();
    if (form["client_id"] != clientId || form["client_secret"] != clientSecret)
        return Results.Json(new { error = "invalid_client", error_description = "Invalid client or Invalid client credentials" }, statusCode: 401);
    if (form["grant_type"] != "client_credentials")
        return Results.Json(new { error = "unsupported_grant_type", error_description = $"Unsupported grant_type '{form["grant_type"]}'." }, statusCode: 400);
    var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    tokens[token] = DateTime.UtcNow.AddSeconds(tokenLifetime);
    return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = tokenLifetime });
});

var api = app.MapGroup("/sushiPoints/api").AddEndpointFilter(async (context, next) =>
{
    var header = context.HttpContext.Request.Headers.Authorization.ToString();
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
    if (token == null || !tokens.TryGetValue(token, out var expires) || expires < DateTime.UtcNow)
    {
        context.HttpContext.Response.Headers.WWWAuthenticate = "Bearer";
        return Error(401, "Unauthorized: a valid bearer token is required.");
    }
    return await next(context);
});

api.MapGet("/kitchens/device", (HttpRequest request) =>
{
    var header = request.Headers["ML-SpApp-DeviceId"].ToString();
    if (string.IsNullOrWhiteSpace(header)) return Invalid("deviceId", "The deviceId field is required.");
    if (!Guid.TryParse(header, out var deviceId)) return Invalid("deviceId", $"The value '{header}' is not valid for deviceId.");
    var kitchen = store.All("kitchens", k => Store.KeyOf(k["device_id"]) == deviceId.ToString("D")).FirstOrDefault();
    return kitchen == null ? Error(404, $"No kitchen serves device {deviceId}.") : Single(kitchen);
});
api.MapGet("/kitchens/others", (HttpRequest request) =>
{
    var device = Store.KeyOf(request.Headers["ML-SpApp-DeviceId"].ToString());
    return List(store.All("kitchens", k => string.IsNullOrEmpty(device) || Store.KeyOf(k["device_id"]) != device));
});
api.MapGet("/warehouses", (int? pageNumber, int? pageSize) => Paged("warehouses", pageNumber, pageSize));
api.MapGet("/employees", () => List(store.All("employees")));
api.MapPut("/employees/{employeeId}/personalShifts", async (string employeeId, HttpRequest request) =>
{
    var body = await ReadObject(request);
    if (body == null) return Error(400, "A JSON object body is expected.");
    if (store.Find("employees", employeeId) == null) return Error(404, $"Employee {employeeId} not found.");
    if (body["open_date"] is not JsonValue openDate || !openDate.TryGetValue(out DateTime _))
        return Invalid("open_date", "The open_date field is required.");
    var id = Guid.NewGuid();
    store.Record("shifts", new JsonObject { ["id"] = id, ["employee_id"] = Store.KeyOf(employeeId), ["received_at"] = DateTime.UtcNow, ["body"] = body });
    return Single(new JsonObject { ["id"] = id });
});
api.MapGet("/documentTypes", () => List(store.All("document_types")));
api.MapPost("/documents", async (HttpRequest request) =>
{
    var body = await ReadObject(request);
    if (body == null) return Error(400, "A JSON object body is expected.");
    if (body["document_products"] is not JsonArray lines) return Invalid("document_products", "The document_products field is required.");
    string rejected = null;
    if (store.Find("document_types", Store.KeyOf(body["document_type_id"])) == null)
        rejected = $"Unknown document_type_id {body["document_type_id"]?.ToJsonString() ?? "null"}.";
    foreach (var line in lines)
        if (rejected == null && store.Find("products", Store.KeyOf(line?["product_id"])) == null)
            rejected = $"Unknown product_id {line?["product_id"]?.ToJsonString() ?? "null"}.";
    Guid? id = rejected == null ? Guid.NewGuid() : null;
    store.Record("documents", new JsonObject { ["id"] = id, ["received_at"] = DateTime.UtcNow, ["rejected"] = rejected, ["body"] = body });
    return Single(new JsonObject { ["id"] = id });
});
api.MapGet("/products", (int? pageNumber, int? pageSize) => Paged("products", pageNumber, pageSize));
api.MapGet("/internalProductLists", () => List(store.All("internal_product_lists")));
api.MapGet("/productPrices", (int? pageNumber, int? pageSize) => Paged("product_prices", pageNumber, pageSize));
api.MapGet("/images", (int? pageNumber, int? pageSize) => Paged("images", pageNumber, pageSize));
api.MapGet("/stoppedProducts", () => List(store.All("stopped_products")));
api.MapPut("/stoppedProducts", async (HttpRequest request) =>
{
    var body = await ReadObject(request);
    if (body?["stopped_products"] is not JsonArray stopped || stopped.Any(s => s is not JsonObject o || Store.Key(o) == null))
        return Invalid("stopped_products", "The stopped_products field is required and every entry needs a product_id.");
    store.Replace("stopped_products", stopped.Cast<JsonObject>());
    store.Record("stoplists", new JsonObject { ["received_at"] = DateTime.UtcNow, ["body"] = body });
    return Single(new JsonObject { ["message"] = $"Stop list saved: {stopped.Count} product(s)." });
});
api.MapGet("/orders", () => List(store.All("orders")));
api.MapGet("/orders/{orderId}", (string orderId) =>
    store.Find("orders", orderId) is { } order ? Single(order) : Error(404, $"Order {orderId} not found."));
api.MapGet("/printableLabels", () => List(store.All("printable_labels")));

app.MapHub<PosHub>("/hubs/pos");

// Operator/test routes: push to the hub, see what was received, change the catalogs.
var admin = app.MapGroup("/admin");
admin.MapPost("/push/{method}", async (string method, HttpRequest request, IHubContext<PosHub> hub) =>
{
    var text = await new StreamReader(request.Body).ReadToEndAsync();
    if (string.IsNullOrWhiteSpace(text))
        await hub.Clients.All.SendAsync(method);
    else
    {
        JsonElement payload;
        try { payload = JsonDocument.Parse(text).RootElement.Clone(); }
        catch (JsonException e) { return Error(400, e.Message); }
        await hub.Clients.All.SendAsync(method, payload);
    }
    return Results.Json(new { method, with_argument = !string.IsNullOrWhiteSpace(text), connections = store.Connections.Count });
});
admin.MapGet("/connections", () => Results.Json(store.Connections.Select(c => new { connection_id = c.Key, connected_at = c.Value })));
admin.MapGet("/documents", () => Results.Json(store.Received("documents")));
admin.MapGet("/shifts", () => Results.Json(store.Received("shifts")));
admin.MapGet("/stoplist", () => Results.Json(store.Received("stoplists")));
admin.MapGet("/pongs", () => Results.Json(store.Received("pongs")));
admin.MapGet("/labels", (PrinterListener printer) => Results.Json(printer.Snapshot()));
admin.MapGet("/store/{catalog}", (string catalog) =>
    store.HasCatalog(catalog) ? Results.Json(store.All(catalog)) : Error(404, $"No catalog {catalog}."));
admin.MapPost("/store/{catalog}", async (string catalog, HttpRequest request) =>
{
    if (!store.HasCatalog(catalog)) return Error(404, $"No catalog {catalog}.");
    var record = await ReadObject(request);
    return record != null && store.Upsert(catalog, record) ? Results.Json(record) : Error(400, "A JSON object with an id (or product_id) is expected.");
});
admin.MapDelete("/store/{catalog}/{id}", (string catalog, string id) =>
    store.Delete(catalog, id) ? Results.Json(new { deleted = Store.KeyOf(id) }) : Error(404, $"No {id} in {catalog}."));

// The update repository: an HTML listing with relative links; the files themselves are served by UseStaticFiles above.
app.MapGet("/repo/Implementation", (HttpRequest request) =>
{
    if (!request.Path.Value!.EndsWith('/')) return Results.Redirect(request.PathBase + request.Path + "/", permanent: true);
    var links = Directory.GetFiles(repoFolder).Select(Path.GetFileName).Order(StringComparer.Ordinal)
        .Select(name => $"<li><a href=\"{Uri.EscapeDataString(name)}\">{WebUtility.HtmlEncode(name)}</a></li>");
    return Results.Content($"<!DOCTYPE html>\n<html><head><title>Implementation/</title></head><body>\n<h1>Implementation/</h1>\n<ul>\n{string.Join("\n", links)}\n</ul>\n</body></html>\n", "text/html; charset=utf-8");
});

app.Run();

// The shapes every server answer has: {"data":{...}}, {"data":{"records":[...]}}, paged records, {"message":...} errors.
IResult Single(JsonObject record) => Results.Json(new { data = record });
IResult List(List<JsonObject> records) => Results.Json(new { data = new { records } });
IResult Paged(string catalog, int? pageNumber, int? pageSize)
{
    var all = store.All(catalog);
    int size = Math.Max(1, pageSize ?? 50), number = Math.Max(1, pageNumber ?? 1);
    var records = all.Skip((number - 1) * size).Take(size).ToList();
    return Results.Json(new
    {
        data = new { records, all_page_count = (all.Count + size - 1) / size, page_size = size, current_page_number = number, all_records_count = all.Count }
    });
}
IResult Error(int status, string message) => Results.Json(new { message }, statusCode: status);
IResult Invalid(string field, string message) => Results.Json(new
{
    type = "https://tools.ietf.org/html/rfc9110#section-15.5.1", title = "One or more validation errors occurred.", status = 400,
    errors = new Dictionary<string, string[]> { [field] = [message] }
}, statusCode: 400);
async Task<JsonObject> ReadObject(HttpRequest request)
{
    try { return await JsonNode.ParseAsync(request.Body) as JsonObject; }
    catch (JsonException) { return null; }
}

/// <summary>The server's SignalR hub: anonymous; pushes come from /admin/push; Pong records what arrives.</summary>
public sealed class PosHub(Store store) : Hub
{
    /// <inheritdoc />
    public override Task OnConnectedAsync()
    {
        store.Connections[Context.ConnectionId] = DateTime.UtcNow;
        return base.OnConnectedAsync();
    }

    /// <inheritdoc />
    public override Task OnDisconnectedAsync(Exception exception)
    {
        store.Connections.TryRemove(Context.ConnectionId, out _);
        return base.OnDisconnectedAsync(exception);
    }

    /// <summary>Keeps a pong message with the connection it came on.</summary>
    public void Pong(JsonElement message) => store.Record("pongs", new JsonObject
    {
        ["connection_id"] = Context.ConnectionId, ["received_at"] = DateTime.UtcNow, ["message"] = JsonNode.Parse(message.GetRawText())
    });
}
