using PosServer.Data.DTO.Repository;

namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Sends ZPL commands to the label printer of the terminal's kitchen.
/// </summary>
public interface IPrinterService
{
    bool SendCommand(string zplCommand);
    Task<bool> SendCalibrateCommand(TerminalEntity terminalEntity);
}
