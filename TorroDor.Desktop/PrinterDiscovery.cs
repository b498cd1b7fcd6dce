using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TorroDor.Desktop;

/// <summary>
/// Scans the local subnet for devices listening on the ESC/POS raw-print TCP port (9100) so a
/// network receipt/thermal printer can be added by IP without the cashier keying one in.
/// Plain outbound TCP connects only — no broadcast/multicast, no printer setup.
/// Note: this detects hosts with port 9100 OPEN, i.e. likely printers — it does not speak the
/// printer protocol.
/// </summary>
public static class PrinterDiscovery
{
    /// <summary>The standard raw-print/TCP printer port.</summary>
    public const int PrinterPort = 9100;
    /// <summary>
    /// Caps in-flight connects; the loop waits on the semaphore once 64 probes are outstanding, so
    /// at most 64 sockets are open at a time.
    /// </summary>
    private const int MaxConcurrency = 64;
    /// <summary>
    /// A LAN host normally answers within this window; a slower printer is reported as not found
    /// rather than holding the scan open.
    /// </summary>
    private const int ConnectTimeoutMs = 400;

    /// <summary>A discovered printer: its IPv4 address and TCP port.</summary>
    public sealed record FoundPrinter(string Ip, int Port);

    /// <summary>
    /// Probes every host on the first operational non-loopback IPv4 /24 for an open port 9100 and
    /// returns the responders (IP ascending). Empty if no usable interface. Honours cancellation.
    /// </summary>
    public static async Task<IReadOnlyList<FoundPrinter>> ScanAsync(CancellationToken cancellationToken = default)
    {
        var localIp = GetLocalIPv4();
        if (localIp is null) return Array.Empty<FoundPrinter>();
        var bytes = localIp.GetAddressBytes();

        var results = new List<FoundPrinter>();
        var sync = new object();
        using var gate = new SemaphoreSlim(MaxConcurrency);
        // Hosts 1..254 of the /24; .0 and .255 are the network and broadcast addresses and are
        // never probed.
        var tasks = new List<Task>(254);

        try
        {
            for (int host = 1; host <= 254; host++)
            {
                // Assumes a /24: only the last octet varies, so on a wider subnet hosts outside
                // these 254 are not scanned.
                var candidate = new IPAddress(new byte[] { bytes[0], bytes[1], bytes[2], (byte)host });
                await gate.WaitAsync(cancellationToken).ConfigureAwait(false); // bound concurrent connects
                tasks.Add(ProbeAsync(candidate, gate, results, sync, cancellationToken));
            }
            // On cancellation the catch below waits for the probes already started (they stop on
            // the same token), then returns whatever they reported, so a partial list is a normal
            // result.
            await Task.WhenAll(tasks).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        // All responders share the /24, so the last octet alone orders them by address; an ordinal
        // string sort would put .10 before .7.
        return results.OrderBy(p => IPAddress.Parse(p.Ip).GetAddressBytes()[3]).ToArray();
    }

    private static async Task ProbeAsync(
        IPAddress ip, SemaphoreSlim gate, List<FoundPrinter> results, object sync,
        CancellationToken cancellationToken)
    {
        var client = new TcpClient();
        try
        {
            var connectTask = client.ConnectAsync(ip, PrinterPort);
            var timeoutTask = Task.Delay(ConnectTimeoutMs, cancellationToken);
            var completed = await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false);

            // Only a completed, non-faulted connect counts; a refused or reset host lands in the
            // else branch or in the catch.
            if (completed == connectTask && !connectTask.IsFaulted && client.Connected)
            {
                lock (sync) { results.Add(new FoundPrinter(ip.ToString(), PrinterPort)); }
            }
            else
            {
                // The abandoned connect may still fault after the socket is disposed; reading its
                // Exception marks it observed so it does not surface as an unobserved task
                // exception.
                _ = connectTask.ContinueWith(t => t.Exception, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch
        {
            // Host unreachable, connection refused, etc. — not a printer at this IP.
        }
        finally
        {
            client.Dispose();
            // Release in finally so every path, including cancellation, returns the slot taken in
            // ScanAsync; otherwise later WaitAsync calls would block.
            gate.Release();
        }
    }

    /// <summary>First operational, non-loopback, non-tunnel IPv4 unicast address (e.g. Wi-Fi/Ethernet).</summary>
    private static IPAddress? GetLocalIPv4()
    {
        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            // Down or disconnected adapters would yield an address no printer can be reached from.
            if (nic.OperationalStatus != OperationalStatus.Up) continue;
            var type = nic.NetworkInterfaceType;
            if (type == NetworkInterfaceType.Loopback || type == NetworkInterfaceType.Tunnel) continue;

            foreach (var info in nic.GetIPProperties().UnicastAddresses)
            {
                var addr = info.Address;
                if (addr.AddressFamily != AddressFamily.InterNetwork) continue; // IPv4 only
                if (IPAddress.IsLoopback(addr)) continue;
                // Returns the first match in enumeration order, so on machines with several
                // adapters the scanned subnet depends on that order.
                return addr;
            }
        }
        return null;
    }
}
