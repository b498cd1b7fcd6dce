using System.Collections.Generic;
using System.Windows;

namespace TorroDor.Desktop;

/// <summary>
/// Searches for printers for the "Yazıcı Ekle" dialog. Network printers are found by a
/// TCP scan of the LAN for port 9100 (the raw ESC/POS socket).
/// Windows printers: the Windows Print Spooler queues already installed.
/// </summary>
public partial class PrinterSearchWindow : Window
{
    private readonly System.Threading.CancellationTokenSource _cts = new();

    public string? SelectedIp { get; private set; }
    public int SelectedPort { get; private set; } = PrinterDiscovery.PrinterPort;
    public string? SelectedWindowsPrinter { get; private set; }

    public PrinterSearchWindow()
    {
        InitializeComponent();
        // Closing the dialog cancels an in-flight scan so probes stop instead of running against a
        // closed window.
        Closed += (_, _) => _cts.Cancel();
        LoadWindowsPrinters(); // installed queues are already known — no scan needed
    }

    private void LoadWindowsPrinters()
    {
        var names = new List<string>();
        try
        {
            // Enumerating the spooler can throw when the service is stopped; the catch leaves the
            // list empty and shows the empty-state text.
            foreach (string name in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                if (!string.IsNullOrWhiteSpace(name)) names.Add(name);
        }
        catch
        {
            // Print spooler unavailable — leave the list empty.
        }

        names.Sort(StringComparer.CurrentCultureIgnoreCase);
        WindowsList.ItemsSource = names;
        WindowsEmptyText.Visibility = names.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private async void SearchButton_Click(object sender, RoutedEventArgs e)
    {
        SearchButton.IsEnabled = false;
        StatusText.Text = "Aranıyor…";
        // Clears old results so a stale list is not shown while a new scan runs.
        ResultsList.ItemsSource = null;

        try
        {
            var found = await PrinterDiscovery.ScanAsync(_cts.Token);
            ResultsList.ItemsSource = found;
            StatusText.Text = found.Count > 0
                ? $"{found.Count} yazıcı bulundu."
                : "Yazıcı bulunamadı. Yazıcının açık ve ağa bağlı olduğundan emin olun.";
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            StatusText.Text = "Tarama başarısız: " + ex.Message;
        }
        finally
        {
            SearchButton.IsEnabled = true;
        }
    }

    private void AddPrinterButton_Click(object sender, RoutedEventArgs e)
    {
        // The button Tag is bound to FoundPrinter.Ip; a missing or non-string Tag leaves the
        // dialog open.
        if (sender is not System.Windows.Controls.Button { Tag: string ip }) return;
        SelectedIp = ip;
        SelectedPort = PrinterDiscovery.PrinterPort;
        // Setting DialogResult closes the dialog, which also cancels any running scan.
        DialogResult = true;
    }

    private void AddWindowsPrinterButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not System.Windows.Controls.Button { Tag: string name }) return;
        SelectedWindowsPrinter = name;
        DialogResult = true;
    }
}
