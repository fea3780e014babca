// Stands in for the maker's Get.Component.JsonRpc (not served): the attribute that names a JSON-RPC method.
namespace Get.Component.JsonRpc.Attributes;

/// <summary>Marks a public method as the JSON-RPC method of the given (exact-case) name.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class JsonRpcMethodAttribute : Attribute
{
    /// <summary>Creates the attribute for the given method name.</summary>
    public JsonRpcMethodAttribute(string name)
    {
        Name = name;
    }

    /// <summary>The method name on the wire.</summary>
    public string Name { get; }
}
