// Stands in for the maker's Get.Component.JsonRpc (not served): a JSON-RPC 2.0 handler on System.Text.Json
// with only the members the module calls (request/response parsing, dispatch to [JsonRpcMethod] methods,
// error replies, push messages). Request and response ids on this wire are GUID strings.
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Get.Component.JsonRpc.Attributes;
using Get.Component.JsonRpc.Exceptions;
using Get.Component.JsonRpc.Messages;

namespace Get.Component.JsonRpc.Handler;

/// <summary>Parses JSON-RPC 2.0 messages and calls the [JsonRpcMethod] methods of the given classes; safe to share between threads.</summary>
public class JsonRpcHandler
{
    /// <summary>JSON-RPC 2.0 "Invalid Request".</summary>
    public const int InvalidRequest = -32600;

    /// <summary>JSON-RPC 2.0 "Method not found".</summary>
    public const int MethodNotFound = -32601;

    /// <summary>JSON-RPC 2.0 "Invalid params".</summary>
    public const int InvalidParams = -32602;

    /// <summary>Code of any other failure inside a method.</summary>
    public const int InternalError = 500;

    private static readonly JsonSerializerOptions BindingOptions = new() { Converters = { new JsonStringEnumConverter() } };
    private static readonly JsonSerializerOptions ResultOptions = new();

    private readonly Dictionary<string, (object Target, MethodInfo Method)> _methods = new(StringComparer.Ordinal);
    private readonly AsyncLocal<Guid> _connectionId = new();

    /// <summary>Registers every [JsonRpcMethod] method of the given classes, each class created once with its parameterless constructor.</summary>
    public JsonRpcHandler(List<Type> rpcMethodClasses)
    {
        ArgumentNullException.ThrowIfNull(rpcMethodClasses);
        foreach (var type in rpcMethodClasses)
        {
            object instance = null;
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                var attribute = method.GetCustomAttribute<JsonRpcMethodAttribute>();
                if (attribute == null)
                    continue;
                if (!method.IsStatic)
                    instance ??= Activator.CreateInstance(type);
                if (!_methods.TryAdd(attribute.Name, (method.IsStatic ? null : instance, method)))
                    throw new InvalidOperationException($"JSON-RPC method \"{attribute.Name}\" is declared twice.");
            }
        }
    }

    /// <summary>The connection set by the last SetConnectionId in the current async flow.</summary>
    public Guid ConnectionId => _connectionId.Value;

    /// <summary>Remembers, for the current async flow, the connection on whose behalf the next call runs.</summary>
    public void SetConnectionId(Guid connectionId)
    {
        _connectionId.Value = connectionId;
    }

    /// <summary>Reads id, method and params (a cloned JsonElement, or null when absent) from a request.</summary>
    public (Guid requestId, string method, object parameters) GetRequestInfo(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        var id = ReadId(root);
        if (!root.TryGetProperty("method", out var method) || method.ValueKind != JsonValueKind.String)
            throw new JsonRpcException(InvalidRequest, "Invalid Request: \"method\" must be a string.");
        object parameters = root.TryGetProperty("params", out var p) && p.ValueKind != JsonValueKind.Null ? p.Clone() : null;
        return (id, method.GetString(), parameters);
    }

    /// <summary>Reads id, result (a cloned JsonElement or null) and error (or null) from a reply.</summary>
    public (Guid requestId, object data, JsonRpcError error) GetResponseInfo(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        var id = ReadId(root);
        object result = root.TryGetProperty("result", out var r) && r.ValueKind != JsonValueKind.Null ? r.Clone() : null;
        JsonRpcError error = null;
        if (root.TryGetProperty("error", out var e) && e.ValueKind == JsonValueKind.Object)
        {
            error = new JsonRpcError
            {
                Code = e.TryGetProperty("code", out var code) && code.TryGetInt32(out var c) ? c : 0,
                Message = e.TryGetProperty("message", out var message) && message.ValueKind == JsonValueKind.String ? message.GetString() : null,
                Data = e.TryGetProperty("data", out var data) && data.ValueKind != JsonValueKind.Null ? data.Clone() : null
            };
        }
        return (id, result, error);
    }

    /// <summary>Calls the method and returns the complete reply: its result, or an error with the code of a JsonRpcException.</summary>
    public async Task<string> ProcessMessageAsync(Guid requestId, string method, object parameters)
    {
        if (method == null || !_methods.TryGetValue(method, out var target))
            return CreateErrorResponse(requestId, $"Method not found: \"{method}\".", MethodNotFound);

        object[] arguments;
        try
        {
            arguments = BindArguments(target.Method, parameters);
        }
        catch (Exception ex) when (ex is JsonException or NotSupportedException or InvalidOperationException or ArgumentException)
        {
            return CreateErrorResponse(requestId, $"Invalid params: {ex.Message}", InvalidParams);
        }

        try
        {
            var returned = target.Method.Invoke(target.Target, arguments);
            object result = returned;
            if (returned is Task task)
            {
                await task;
                var returnType = target.Method.ReturnType;
                result = returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>)
                    ? returnType.GetProperty(nameof(Task<object>.Result)).GetValue(task)
                    : null;
            }
            return Write(requestId, writer =>
            {
                writer.WritePropertyName("result");
                JsonSerializer.Serialize(writer, result, result?.GetType() ?? typeof(object), ResultOptions);
            });
        }
        catch (Exception ex)
        {
            var inner = ex is TargetInvocationException { InnerException: not null } ? ex.InnerException : ex;
            if (inner is JsonRpcException rpcException)
                return CreateErrorResponse(requestId, rpcException.Message, rpcException.Code);
            return CreateErrorResponse(requestId, inner.InnerException?.Message ?? inner.Message, InternalError);
        }
    }

    /// <summary>Returns the error reply {"jsonrpc":"2.0","id":..,"error":{"code":..,"message":..}}.</summary>
    public string CreateErrorResponse(Guid requestId, string message, int code)
    {
        return Write(requestId, writer =>
        {
            writer.WriteStartObject("error");
            writer.WriteNumber("code", code);
            writer.WriteString("message", message);
            writer.WriteEndObject();
        });
    }

    /// <summary>Returns the request {"jsonrpc":"2.0","id":..,"method":..,"params":data} for a push to a terminal.</summary>
    public (Guid id, string message) GenerateRequestMessage(string method, object data, Guid id)
    {
        var message = Write(id, writer =>
        {
            writer.WriteString("method", method);
            if (data == null)
                return;
            writer.WritePropertyName("params");
            JsonSerializer.Serialize(writer, data, data.GetType(), ResultOptions);
        });
        return (id, message);
    }

    /// <summary>Binds the params object by parameter name (case-insensitive), or an array by position; missing ones take their default.</summary>
    private static object[] BindArguments(MethodInfo method, object parameters)
    {
        var parameterInfos = method.GetParameters();
        var arguments = new object[parameterInfos.Length];
        JsonElement? element = parameters switch
        {
            null => null,
            JsonElement e => e,
            _ => JsonSerializer.SerializeToElement(parameters, parameters.GetType(), ResultOptions)
        };
        if (element is { ValueKind: not (JsonValueKind.Object or JsonValueKind.Array or JsonValueKind.Null or JsonValueKind.Undefined) })
            throw new ArgumentException("params must be an object or an array.");

        for (var i = 0; i < parameterInfos.Length; i++)
        {
            var info = parameterInfos[i];
            JsonElement value = default;
            var found = element?.ValueKind == JsonValueKind.Object
                ? TryGetNamed(element.Value, info.Name, out value)
                : element?.ValueKind == JsonValueKind.Array && i < element.Value.GetArrayLength();
            if (found && element.Value.ValueKind == JsonValueKind.Array)
                value = element.Value[i];
            var type = info.ParameterType;
            var isNonNullableValueType = type.IsValueType && Nullable.GetUnderlyingType(type) == null;
            if (found && !(value.ValueKind == JsonValueKind.Null && isNonNullableValueType))
                arguments[i] = value.Deserialize(type, BindingOptions);
            else if (info.HasDefaultValue && info.DefaultValue != null)
                arguments[i] = type.IsEnum && !type.IsInstanceOfType(info.DefaultValue) ? Enum.ToObject(type, info.DefaultValue) : info.DefaultValue;
            else
                arguments[i] = isNonNullableValueType ? Activator.CreateInstance(type) : null;
        }
        return arguments;
    }

    /// <summary>Finds a property by exact name first, then ignoring case.</summary>
    private static bool TryGetNamed(JsonElement obj, string name, out JsonElement value)
    {
        if (obj.TryGetProperty(name, out value))
            return true;
        foreach (var property in obj.EnumerateObject())
        {
            if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                value = property.Value;
                return true;
            }
        }
        return false;
    }

    /// <summary>Reads the GUID-string id of a message.</summary>
    private static Guid ReadId(JsonElement root)
    {
        if (root.ValueKind != JsonValueKind.Object)
            throw new JsonRpcException(InvalidRequest, "Invalid Request: the message must be a JSON object.");
        if (root.TryGetProperty("id", out var id) && id.ValueKind == JsonValueKind.String && id.TryGetGuid(out var guid))
            return guid;
        throw new JsonRpcException(InvalidRequest, "Invalid Request: \"id\" must be a GUID string.");
    }

    /// <summary>Writes {"jsonrpc":"2.0","id":"guid", ...members} and returns the text.</summary>
    private static string Write(Guid id, Action<Utf8JsonWriter> members)
    {
        using var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartObject();
            writer.WriteString("jsonrpc", "2.0");
            writer.WriteString("id", id);
            members(writer);
            writer.WriteEndObject();
        }
        return Encoding.UTF8.GetString(stream.ToArray());
    }
}
