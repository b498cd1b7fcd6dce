namespace TorroDor.Core;

/// <summary>
/// Wire-format types shared between client and server for the sync subsystem.
/// </summary>
public sealed record SyncResponse(long Cursor, IReadOnlyList<SyncOperationResult> Results, SyncSnapshot Snapshot);

public sealed record SyncSnapshot(StoreInfo Store, IReadOnlyList<Product> Products);

/// <summary>
/// The queued form of <see cref="SyncOperationDto"/>, its payload kept as JSON text.
/// </summary>
public sealed record SyncOperation(Guid OperationId, string Type, Guid AggregateId, DateTimeOffset CreatedAt, string PayloadJson);

public sealed record SyncOperationResult(Guid OperationId, bool Applied, string? Error);

/// <summary>
/// Aggregate of a full sync run.
/// </summary>
public sealed record SyncRunResult(int SentCount, int AppliedCount, int FailedCount, DateTimeOffset CompletedAt);
