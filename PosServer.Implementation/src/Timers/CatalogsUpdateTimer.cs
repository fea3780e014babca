/*
 * Runs catalog synchronization in the background on a fixed period. After a five-second startup
 * delay it runs one update at once, then one on each PeriodicTimer tick until the host stops it. A
 * semaphore with a single slot makes an update that finds another still running skip its turn
 * rather than wait. Errors from a single update are logged and the loop goes on; only errors that
 * escape the loop stop the service.
 */
using Get.Component.JsonRpc.Exceptions;
using Microsoft.Extensions.Hosting;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;

namespace PosServer.Implementation.Timers;

internal class CatalogsUpdateTimer : BackgroundService
{
    private readonly ILogService _log;
    private readonly IMainHandler _mainHandler;
    private readonly TimeSpan _period;
    private readonly SemaphoreSlim _semaphore;

    public CatalogsUpdateTimer(
        ILogService log,
        IMainHandler mainHandler)
    {
        _log = log;
        _mainHandler = mainHandler;

        // The period has a floor of five minutes: a setting of 3 gives 5 minutes and a setting of
        // 10 gives 10. ImplementationOptions must already be set when this constructor runs.
        _period = ImplementationProgram.ImplementationOptions.UpdateCatalogsPeriodPerMin < 5
            ? TimeSpan.FromMinutes(5)
            : TimeSpan.FromMinutes(ImplementationProgram.ImplementationOptions.UpdateCatalogsPeriodPerMin);

        _semaphore = new SemaphoreSlim(1, 1);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _log.Info("Catalogs update timer started.");
    
        // This delay sits outside the try, so cancellation during it ends ExecuteAsync without the
        // stopping log message.
        await Task.Delay(TimeSpan.FromSeconds(5), stoppingToken);

        using var timer = new PeriodicTimer(_period);

        try
        {
            await UpdateCatalogsAsync(stoppingToken);

            while (await timer.WaitForNextTickAsync(stoppingToken))
            {
                await UpdateCatalogsAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
            _log.Info("Catalogs update timer is stopping.");
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Critical error in catalogs update timer.");
            throw;
        }
    }

    private async Task UpdateCatalogsAsync(CancellationToken cancellationToken)
    {
        // A zero timeout makes WaitAsync return false at once instead of waiting when the slot is
        // taken.
        if (!await _semaphore.WaitAsync(0, cancellationToken))
        {
            _log.Warn("Previous catalog update is still running, skipping this iteration.");
            return;
        }

        try
        {
            _log.Info("Starting catalog update.");
        
            await _mainHandler.Synchronization(false);
        
            _log.Info("Catalogs updated successfully.");
        }
        catch (JsonRpcException ex) when (ex.Code == (int)RpcErrorCode.TerminalNotRegistred)
        {
            // An unregistered terminal is skipped without logging, and the finally block still
            // releases the semaphore.
            return;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Error updating catalogs.");
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public override void Dispose()
    {
        _semaphore?.Dispose();
        base.Dispose();
    }
}
