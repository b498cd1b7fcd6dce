using System.Windows;

namespace TorroDor.Desktop;

/// <summary>
/// Started by <see cref="Program.Main"/> after Velopack's hooks; the project's StartupObject passes
/// over the Main that WPF generates for App.xaml. Opens the printer search as a dialog, because its
/// "Ekle" buttons set DialogResult, and shows the chosen printer before shutting down.
/// </summary>
public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        var dialog = new PrinterSearchWindow();
        if (dialog.ShowDialog() == true)
        {
            var printer = dialog.SelectedWindowsPrinter ?? $"{dialog.SelectedIp}:{dialog.SelectedPort}";
            MessageBox.Show("Seçilen yazıcı: " + printer, "Yazıcı Ara");
        }
        Shutdown();
    }
}
