/*
 * Routes application logging through Serilog's global static logger, which the first instance
 * configures. Every method forwards to that logger, so all instances write to the same rolling
 * file and to the console.
 */
using PosServer.Data.Interfaces.Services;
using Serilog;
using Serilog.Sinks.SystemConsole.Themes;
using static PosServer.Implementation.Core.CoreData;

namespace PosServer.Implementation.Services
{
    public class LogService : ILogService, IDisposable
    {
        #region Fields and Properties

        private static bool isCreatedLogger = false;

        #endregion

        #region Constructor

        public LogService() 
        {
            // The static flag lets only the first constructed instance replace Log.Logger; later
            // instances reuse it.
            if (!isCreatedLogger)
            {
                isCreatedLogger = true;
                Log.Logger = CreateLogger();
            }
        }

        #endregion

        #region Methods

        private static Serilog.Core.Logger CreateLogger()
        {
            const long maxFileSizeBytes = 1024 * 1024 * 1024;   // 1GB


            const string outputTemplate = "[{Timestamp:yyyy-MM-dd HH:mm:ss,fff}] {Level:u} [{CallerLineNumber}] {CallerMemberName} - {Message:lj}{NewLine}{Exception}";

            // The file at LogsFullName rolls daily, and also when it reaches 1 GiB, keeping at
            // most 15 files. The template's caller fields are filled by the WithCaller enricher.
            return new LoggerConfiguration().Enrich.WithCaller(false, 1)
                .WriteTo.File(
                    LogsFullName,
                    outputTemplate: outputTemplate
                    , fileSizeLimitBytes: maxFileSizeBytes
                    , rollingInterval: RollingInterval.Day
                    , rollOnFileSizeLimit: true
                    , retainedFileCountLimit: 15
                    , encoding: System.Text.Encoding.UTF8
                    )
                .WriteTo.Console(theme: AnsiConsoleTheme.Code).CreateLogger();
        }

        public void Info(string message)
        {
            Log.Information(message);
        }

        public void Info(string source, string message)
        {
            Log.Information($"[{source}] - {message}");
        }

        public void Warn(string message)
        {
            Log.Warning(message);
        }

        public void Error(string message)
        {
            Log.Error(message);
        }

        public void Error(Exception ex)
        {
            // The exception is flattened into message text. Error(ex, message) below instead
            // passes it to Serilog, so it renders in the template's {Exception} slot.
            Log.Error($"{ex}");
        }

        public void Error(Exception ex, string message)
        {
            Log.Error(ex, message);
        }

        public void Dispose()
        {

        }

        #endregion
    }
}
