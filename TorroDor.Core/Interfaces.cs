/*
 * Declares the core's shared vocabulary: states for checks, payment methods and payment results;
 * product and check records; and contracts for storing a device session, keeping checks and
 * pending sync operations on the device, calling the sync server, and running one sync pass.
 * ILocalStore holds both the local check edits and the sync bookkeeping: pending operations,
 * applying a response, and the cursor. ISyncClient's SyncAsync takes the DeviceSession on every
 * call. ISyncCoordinator exposes a single RunOnceAsync that returns a SyncRunResult.
 */
namespace TorroDor.Core;

public enum CheckState
{
    Open,
    Closed,
    Conflict
}

public enum PaymentMethod
{
    Cash,
    CardManual,
    MealCard
}

public enum PaymentState
{
    ManualConfirmed,
    Approved,
    Rejected,
    Unknown
}

/// <summary>
/// Prices and totals are whole kuruş, as <see cref="Money"/> holds them.
/// </summary>
public sealed record Product(long ServerId, string Name, long PriceCents);

/// <summary>
/// A check is identified by a Guid, while its table is referenced by the table's server id.
/// </summary>
public sealed record CheckTicket(Guid Id, long TableServerId, string OpenedBy, CheckState State, long TotalCents);

public interface ISessionStore
{
    /// <summary>
    /// The result may be null, so callers must handle a device with no stored session.
    /// </summary>
    Task<DeviceSession?> LoadAsync(CancellationToken cancellationToken = default);
    Task SaveAsync(DeviceSession session, CancellationToken cancellationToken = default);
    Task ClearAsync(CancellationToken cancellationToken = default);
}

public interface ILocalStore
{
    Task InitializeAsync(CancellationToken cancellationToken = default);
    Task ReplaceSnapshotAsync(SyncSnapshot snapshot, CancellationToken cancellationToken = default);
    Task<SyncSnapshot> GetSnapshotAsync(CancellationToken cancellationToken = default);
    Task<IReadOnlyList<CheckTicket>> GetChecksAsync(CancellationToken cancellationToken = default);
    Task<CheckTicket> OpenCheckAsync(long tableServerId, string openedBy, CancellationToken cancellationToken = default);
    Task<CheckTicket> AddProductAsync(Guid checkId, Product product, string? note = null, CancellationToken cancellationToken = default);
    Task<CheckTicket> PayAndCloseAsync(Guid checkId, PaymentMethod method, CancellationToken cancellationToken = default);
    /// <summary>
    /// The limit defaults to 100 when the caller passes none.
    /// </summary>
    Task<IReadOnlyList<SyncOperation>> GetPendingOperationsAsync(int limit = 100, CancellationToken cancellationToken = default);
    Task ApplySyncResponseAsync(SyncResponse response, CancellationToken cancellationToken = default);
    Task<long> GetCursorAsync(CancellationToken cancellationToken = default);
    Task<LocalQueueStatus> GetQueueStatusAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Print delivery state is a free-form string keyed by a store id and job id pair; the nullable
    /// result allows for a pair with no recorded state.
    /// </summary>
    Task<string?> GetPrintDeliveryStateAsync(long storeId, long jobId, CancellationToken cancellationToken = default);
    Task SetPrintDeliveryStateAsync(long storeId, long jobId, string state, CancellationToken cancellationToken = default);
    Task ClearPrintDeliveryStateAsync(long storeId, long jobId, CancellationToken cancellationToken = default);
    /// <summary>
    /// These OKC state methods mirror the print ones, using the same store and job key.
    /// </summary>
    Task<string?> GetOkcDeliveryStateAsync(long storeId, long jobId, CancellationToken cancellationToken = default);
    Task SetOkcDeliveryStateAsync(long storeId, long jobId, string state, CancellationToken cancellationToken = default);
    Task ClearOkcDeliveryStateAsync(long storeId, long jobId, CancellationToken cancellationToken = default);
}

public interface ISyncClient
{
    Task<DeviceLoginResult> LoginAsync(DeviceLoginRequest request, CancellationToken cancellationToken = default);
    Task<SyncResponse> SyncAsync(DeviceSession session, SyncRequest request, CancellationToken cancellationToken = default);
}

public interface ISyncCoordinator
{
    Task<SyncRunResult> RunOnceAsync(CancellationToken cancellationToken = default);
}
