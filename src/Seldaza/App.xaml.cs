using System.Windows;
using CefSharp;
using Common.Licensing.Models;
using Seldaza.ExportDialog.DialogContainer;
using Seldaza.ExportImages.Helper;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.Update;
using Seldaza.WebView.Helpers;

namespace Seldaza
{
    /// <summary>
    /// The program's start: the browser engine with the pages' scheme, the licence check, the
    /// main window and the background update check.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The shared aggregator is made here, on the UI thread, so UIThread subscribers run on it.
            _ = EventContainer.EventInstance;
            _ = Exporter.Instance;
            _ = new ShareWindowOpener(ExportSettingDialog.ShowDialog);

            var settings = new CefSettings();
            settings.RegisterScheme(new CefCustomScheme
            {
                SchemeName = EmbeddedResourceSchemeHandlerFactory.SchemeName,
                SchemeHandlerFactory = new EmbeddedResourceSchemeHandlerFactory()
            });
            Cef.Initialize(settings);

            if (!LicensingModel.Instance.Start())
            {
                Shutdown();
                return;
            }

            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();

            UpdateDialog.Show(true);
        }
    }
}
