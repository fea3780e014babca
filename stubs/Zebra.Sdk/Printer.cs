// Stands in for the Zebra printer SDK's Zebra.Sdk.Printer (not served): a ZPL printer over an open connection.
// The real SDK asks the printer for its language; this stand-in takes every printer to speak ZPL.
using System.Text;
using Zebra.Sdk.Comm;

namespace Zebra.Sdk.Printer;

/// <summary>A printer reached through a connection.</summary>
public interface ZebraPrinter
{
    /// <summary>Makes the printer calibrate its media sensors.</summary>
    void Calibrate();
}

/// <summary>The printer's command language could not be determined.</summary>
public class ZebraPrinterLanguageUnknownException : Exception
{
    /// <summary>Creates the exception with its message.</summary>
    public ZebraPrinterLanguageUnknownException(string message) : base(message)
    {
    }
}

/// <summary>Creates printers for connections.</summary>
public static class ZebraPrinterFactory
{
    /// <summary>Returns a ZPL printer for an open connection; throws ConnectionException when it is not open.</summary>
    public static ZebraPrinter GetInstance(Connection connection)
    {
        ArgumentNullException.ThrowIfNull(connection);
        if (!connection.Connected)
            throw new ConnectionException("The printer connection is not open.");
        return new ZplPrinter(connection);
    }

    /// <summary>A printer driven with ZPL commands.</summary>
    private sealed class ZplPrinter(Connection connection) : ZebraPrinter
    {
        /// <summary>The ZPL calibrate command.</summary>
        private const string CalibrateCommand = "~JC";

        public void Calibrate()
        {
            connection.Write(Encoding.ASCII.GetBytes(CalibrateCommand));
        }
    }
}
