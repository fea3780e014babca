/*
 * Sends raw ZPL label commands and calibration requests to the kitchen label printer assigned to
 * the current terminal, over TCP. Each operation opens a fresh TcpConnection to the kitchen's IP
 * and port and closes it in a finally block, so no connection is held between calls. Failures are
 * logged rather than thrown. The send and calibrate methods report success as a bool.
 */
using PosServer.Data.DTO.Repository;
using PosServer.Data.Interfaces.Services;
using System.Text;
using Zebra.Sdk.Comm;
using Zebra.Sdk.Printer;

namespace PosServer.Implementation.Services
{
    // https://developer.zebra.com/zebra-printer-sdk-toolkit/net
    public class PrinterService : IPrinterService
    {
        #region Fields and Properties

        private ILogService _log;
        private IRepositoryService _repositoryService;

        #endregion

        #region Constructors

        public PrinterService(ILogService log, IRepositoryService repositoryService)
        {
            _log = log;
            _repositoryService = repositoryService;
        }

        #endregion

        #region Methods

        public void Connect()
        {
            try
            {
                TerminalEntity terminalEntity = _repositoryService.GetTerminal();
                // With no terminal or no kitchen assigned, Connect returns silently. Otherwise
                // TryOpenConnect opens the connection and closes it again at once.
                if (terminalEntity == null || terminalEntity.KitchenInfo == null)
                {
                    return;
                }

                TcpConnection printerConnection = new TcpConnection(terminalEntity.KitchenInfo.Ip, terminalEntity.KitchenInfo.Port);
                // Connected is read before Open is called, so it logs the state of the new,
                // unopened connection.
                _log.Info($"Printer \"{terminalEntity.KitchenInfo.Ip}:{terminalEntity.KitchenInfo.Port}\". Connected status: {printerConnection.Connected}");
                TryOpenConnect(printerConnection);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        private void TryOpenConnect(TcpConnection printerConnection)
        {
            try
            {
                printerConnection.Open();
            }
            catch (ConnectionException ex)
            {
                _log.Error(ex.ToString());
            }
            catch (ZebraPrinterLanguageUnknownException ex)
            {
                _log.Error(ex);
            }
            finally
            {
                // Close runs whether Open succeeded or failed. Exception types not caught here
                // reach Connect, which logs them.
                printerConnection.Close();
            }
        }

        public bool SendCommand(string zplCommand)
        {
            try
            {
                var terminal = _repositoryService.GetTerminal();
                // A null terminal makes this line throw; the outer catch logs it and returns
                // false.
                if (terminal.KitchenInfo == null)
                {
                    _log.Error($"Cannot print sticker. Not found kitchen for terminal \"{terminal.Id}\".");
                    return false;
                }

                // The command text is converted with the windows-1251 code page, so characters
                // outside that page are not sent as themselves.
                TcpConnection printerConnection = new TcpConnection(terminal.KitchenInfo.Ip, terminal.KitchenInfo.Port);
                // Файлы с расширением .zpl содержат инструкции на языке Zebra Programming Language, 
                // которые определяют формат и содержимое, печатаемых на Zebra-совместимом принтере, этикеток.
                var data = Encoding.GetEncoding("windows-1251").GetBytes(zplCommand);
                
                _log.Info($"Printer connection: Connected:{printerConnection.Connected}");
                _log.Info($"Recived byte[] over Tcp: {data}");            

                try
                {
                    printerConnection.Open();
                    printerConnection.Write(data);
                }
                finally
                {
                    printerConnection.Close();
                }
                // True only means the bytes were written without an exception. It does not confirm
                // that a label was printed.
                return true;
            }
            catch (System.Exception ex)
            {
                _log.Error(ex);
                return false;
            }
        }

        public async Task<bool> SendCalibrateCommand(TerminalEntity terminalEntity)
        {
            try
            {
                if (terminalEntity.KitchenInfo == null)
                {
                    _log.Error($"Cannot print sticker. Not found kitchen for terminal \"{terminalEntity.Id}\".");
                    return false;
                }

                _log.Info("Automatically printer calibration started.");
                TcpConnection printerConnection = new TcpConnection(terminalEntity.KitchenInfo.Ip, terminalEntity.KitchenInfo.Port);
                try
                {
                    printerConnection.Open();
                    // Called after Open because it works on the open connection. An unrecognized
                    // printer language raises ZebraPrinterLanguageUnknownException, which is
                    // caught below.
                    var printer = ZebraPrinterFactory.GetInstance(printerConnection);
                    printer.Calibrate();
                    _log.Info("Successfully calibrated IP printer - \"" + terminalEntity.KitchenInfo.Ip +"\".");
                    return true;
                }
                catch (Exception ex) when (ex is ConnectionException
                                           || ex is ZebraPrinterLanguageUnknownException)
                {
                    // Connection and language errors return false here. Any other exception passes
                    // through the finally to the outer catch, which also returns false.
                    _log.Error(ex.ToString());
                    return false;
                }
                finally
                {
                    printerConnection.Close();
                }
            }
            catch (System.Exception ex)
            {
                _log.Error(ex);
                return false;
            }
        }

        #endregion
    }

}
