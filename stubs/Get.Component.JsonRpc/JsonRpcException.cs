// Stands in for the maker's Get.Component.JsonRpc (not served): the exception that becomes a JSON-RPC error reply.
namespace Get.Component.JsonRpc.Exceptions;

/// <summary>An error with a JSON-RPC error code; the handler answers it as {"error":{"code","message"}}.</summary>
public class JsonRpcException : Exception
{
    /// <summary>Creates the exception with the code and message sent to the caller.</summary>
    public JsonRpcException(int code, string message) : base(message)
    {
        Code = code;
    }

    /// <summary>The JSON-RPC error code sent on the wire.</summary>
    public int Code { get; }
}
