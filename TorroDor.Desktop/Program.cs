using System;
using Velopack;

namespace TorroDor.Desktop;

/// <summary>
/// Custom Main: run Velopack's hooks BEFORE the WPF message loop so first-run
/// (install) and post-update launches are handled.
/// </summary>
public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        // Must run before any WPF object is created, because install and update hooks may act and
        // exit before the UI starts.
        VelopackApp.Build().Run();
        var app = new App();
        app.InitializeComponent();
        app.Run();
    }
}
