// Stands in for the maker's Get.Component.JsonRpc (not served): the "error" member of a JSON-RPC reply.
namespace Get.Component.JsonRpc.Messages;

/// <summary>The error object of a JSON-RPC 2.0 reply.</summary>
public class JsonRpcError
{
    /// <summary>The error code.</summary>
    public int Code { get; set; }

    /// <summary>The error message.</summary>
    public string Message { get; set; }

    /// <summary>Optional extra data (a JsonElement when read from a reply), or null.</summary>
    public object Data { get; set; }
}
