namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Writes the module's log: information, warnings and errors.
/// </summary>
public interface ILogService
{
    void Info(string message);
    void Info(string source, string message);
    void Warn(string message);
    void Error(string message);
    void Error(Exception ex);
    void Error(Exception ex, string message);
}
