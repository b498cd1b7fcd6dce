namespace TorroDor.Core;

/// <summary>
/// Wire-format types shared between client and server for the sync subsystem.
/// </summary>
public sealed record SyncResponse(long Cursor, IReadOnlyList<SyncOperationResult> Results, SyncSnapshot Snapshot);

/// <summary>
/// Aggregate of a full sync run.
/// </summary>
public sealed record SyncRunResult(int SentCount, int AppliedCount, int FailedCount, DateTimeOffset CompletedAt);
