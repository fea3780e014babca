namespace PosServer.Data.Interfaces.WS.Methods;

/// <summary>
/// Marks the class whose methods the terminal calls over JSON-RPC; they are reached by reflection, not through this interface.
/// </summary>
public interface ITerminalRpcMethods
{
}
