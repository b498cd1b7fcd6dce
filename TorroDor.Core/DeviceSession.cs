/*
 * Records for a device login request, the resulting session with its store, and a queue status
 * summary, plus an exception that carries the store choices when a store must be picked.
 */
namespace TorroDor.Core;

public sealed record DeviceSession(
    Uri ApiBaseUri,
    Guid DeviceUid,
    string DeviceName,
    string AccessToken,
    StoreInfo Store);

public sealed record DeviceLoginRequest(
    string Email,
    string Password,
    Guid DeviceUid,
    string DeviceName,
    long? StoreId = null,
    bool SupportsStoreSelection = true);

public sealed record LoginStoreChoice(long ServerId, string Slug, string Name);

public sealed record StoreInfo(long ServerId, string Slug, string Name);

/// <summary>
/// Stores keeps the list passed in as given, and the constructor does not check it for null or
/// empty.
/// </summary>
public sealed class StoreSelectionRequiredException : Exception
{
    public StoreSelectionRequiredException(IReadOnlyList<LoginStoreChoice> stores)
        : base("Bu hesap birden fazla mağazaya bağlı. Devam etmek için mağaza seçin.")
    {
        Stores = stores;
    }

    public IReadOnlyList<LoginStoreChoice> Stores { get; }
}

public sealed record LocalQueueStatus(int PendingCount, int DeadCount, int PrintDeliveryCount);
