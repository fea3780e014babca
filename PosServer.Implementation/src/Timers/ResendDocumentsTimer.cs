/*
 * Hosted background service that periodically resends this terminal's stored documents whose
 * sending failed or never happened. ExecuteAsync waits five seconds, runs one pass at once, then
 * runs another on each PeriodicTimer tick. Each pass loads the terminal, then its documents, keeps
 * those in Error or NotSend status, passes their ids to the main handler and logs how many came
 * back as Send. A one-slot semaphore makes a pass that finds another still running skip instead of
 * waiting. Errors inside a pass are logged and swallowed so the loop goes on.
 */
using Microsoft.Extensions.Hosting;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosEnums = PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;

namespace PosServer.Implementation.Timers;

/// <summary>
///     Таймер переотправки документов.
/// </summary>
internal class ResendDocumentsTimer : BackgroundService
{
    private readonly IMainHandler _mainHandler;
    private readonly ILogService _log;
    private readonly IRepositoryService _repositoryService;

    private readonly SemaphoreSlim _semaphore;
    private TimeSpan _period;

    public ResendDocumentsTimer(
        ILogService log,
        IRepositoryService repositoryService,
        IMainHandler mainHandler)
    {
        _log = log;
        _repositoryService = repositoryService;
        _mainHandler = mainHandler;
        // The configured value is in minutes with a floor of five: 3 gives a 5-minute period, 10
        // gives 10 minutes.
        _period =
            ImplementationProgram.ImplementationOptions.ResendDocumentPeriodPerMin < 5
                ? TimeSpan.FromMinutes(5)
                : TimeSpan.FromMinutes(ImplementationProgram.ImplementationOptions.ResendDocumentPeriodPerMin);
        // Initial and maximum count of 1 lets only one pass hold it at a time.
        _semaphore = new SemaphoreSlim(1, 1);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _log.Info("Resend documents timer started.");

        await Task.Delay(TimeSpan.FromSeconds(5), stoppingToken);

        using var timer = new PeriodicTimer(_period);

        try
        {
            // The first pass runs right after the start delay, not one full period later.
            await ResendDocumentsAsync(stoppingToken);

            // Cancelling stoppingToken makes this throw OperationCanceledException, which ends the
            // loop through the catch below.
            while (await timer.WaitForNextTickAsync(stoppingToken))
            {
                await ResendDocumentsAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
            _log.Info("Resend documents timer is stopping.");
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Critical error in resend documents timer.");
            throw;
        }
    }

    private async Task ResendDocumentsAsync(CancellationToken cancellationToken)
    {
        // A zero timeout makes WaitAsync return false at once when the slot is taken.
        if (!await _semaphore.WaitAsync(0, cancellationToken))
        {
            _log.Warn("Previous resend documents is still running, skipping this iteration.");
            return;
        }

        try
        {
            _log.Info("Starting resend documents.");

            // Early returns inside the try still reach the finally, so the semaphore is released
            // on every path.
            var terminalEntity = _repositoryService.GetTerminal();
            if (terminalEntity == null)
            {
                return;
            }

            var documentsResult = _repositoryService.GetDocuments(terminalEntity.Id);
            if (documentsResult?.Entities == null || documentsResult.Entities.Count == 0)
            {
                return;
            }

            // Only documents in Error or NotSend status are resent; those in any other status
            // are left alone.
            var documentsForResend = documentsResult.Entities
                .Where(e => e.SendingStatus is PosEnums.SendingStatus.Error or PosEnums.SendingStatus.NotSend)
                .ToList() ?? new List<PosDocument>();

            if (documentsForResend.Count == 0)
            {
                return;
            }

            _log.Info("Start resend documents.");
            _log.Info($"Documents for resend: {documentsForResend.Count}.");

            // Only the ids are handed over; the handler returns documents whose status is read
            // below.
            var result = await _mainHandler.ResendDocuments(documentsForResend.Select(d => d.Id).ToList());

            // Only documents that come back as Send are counted; a null result is logged as 0.
            var resendCount = result?.Where(d => d.SendingStatus == PosEnums.SendingStatus.Send).ToList().Count;
            _log.Info($"Resended documents: {resendCount ?? 0}.");
        }
        catch (Exception ex)
        {
            // Swallowing the exception keeps ExecuteAsync's loop alive for the next tick.
            _log.Error(ex, "Error resend documents.");
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    ///     Освобождает управляемые ресурсы.
    /// </summary>
    public override void Dispose()
    {
        // Disposes the semaphore before the base service's own cleanup.
        _semaphore?.Dispose();
        base.Dispose();
    }
}
