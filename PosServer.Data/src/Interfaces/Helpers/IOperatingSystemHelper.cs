namespace PosServer.Data.Interfaces.Helpers;

/// <summary>
/// Tells which operating system the module runs on.
/// </summary>
public interface IOperatingSystemHelper
{
    string GetPlatform();
}
