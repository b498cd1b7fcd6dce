/*
 * Tests ScanAsync end to end against a real socket, after confirming it runs in the isolated
 * namespace: empty when cancelled or nothing listens, and ordered hits once port 9100 listens.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using TorroDor.Desktop;
using Xunit;

namespace TorroDor.Tests;

public class PrinterDiscoveryTests
{
    [Fact]
    public async Task ScanFindsOpenPort9100InOrderAndStopsWhenCancelled()
    {
        // The scan probes a whole /24: it may run only in the namespace test.sh makes (see README).
        var names = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.Name).Order().ToArray();
        // Exact interface names are the guard; any other host fails here before a single probe is
        // sent.
        Assert.True(names.SequenceEqual(new[] { "lo", "torro0", "torro1" }),
            "Not in test.sh's network namespace; refusing to scan. Interfaces: " + string.Join(", ", names));

        // A token cancelled beforehand yields an empty list rather than an exception.
        Assert.Empty(await PrinterDiscovery.ScanAsync(new CancellationToken(canceled: true)));
        Assert.Empty(await PrinterDiscovery.ScanAsync());

        var listener = new TcpListener(IPAddress.Any, PrinterDiscovery.PrinterPort);
        listener.Start();
        try
        {
            var found = await PrinterDiscovery.ScanAsync();
            Assert.Equal(
                new[] { "10.77.0.1", "10.77.0.7", "10.77.0.10" }.Select(ip => new PrinterDiscovery.FoundPrinter(ip, 9100)),
                found);
        }
        finally
        {
            listener.Stop();
        }
    }
}
