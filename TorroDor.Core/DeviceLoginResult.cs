/*
 * Pairs a device session with a sync snapshot as one login result.
 */
namespace TorroDor.Core;

public sealed record DeviceLoginResult(DeviceSession Session, SyncSnapshot Snapshot);
