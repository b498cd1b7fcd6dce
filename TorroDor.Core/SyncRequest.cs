/*
 * Sync request and operation records, where each operation keeps its payload as an untyped
 * JsonElement.
 */
using System.Text.Json;

namespace TorroDor.Core;

public sealed record SyncRequest(Guid DeviceUid, long Cursor, IReadOnlyList<SyncOperationDto> Operations);

public sealed record SyncOperationDto(Guid OperationId, string Type, Guid AggregateId, DateTimeOffset CreatedAt, JsonElement Payload);
