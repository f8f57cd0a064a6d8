/*
 * Starts a WPF application whose main window, once its content has rendered, sets App.Current,
 * builds the plug-in's UI and adds one button for each entry then in AppUi.Current.ScanUiExtList.
 * App.Current is set before the plug-in is created. A click shows that entry's view model as a
 * modal dialog, then shows its FinalResult in a message box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Product.Ext;
using Alvovio.Diag.Products;
using Alvovio.Diag.Ui;
using Alvovio.Diag.Ui.Net3;
using Alvovio.Help;

namespace HostExample
{
    /// <summary>
    /// Does the host application's part: sets up App.Current, creates the plug-in once the main
    /// window is shown, and lists its entries as buttons that open their view models.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment: creating the Application or the Window on another
        /// thread throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            var panel = new StackPanel();
            var window = new Window { Title = "HostExample", Width = 300, Height = 200, Content = panel };
            // Handling ContentRendered rather than building the plug-in before Run means the
            // window is already on screen when the plug-in is created.
            window.ContentRendered += (sender, e) =>
            {
                // Data goes to a HostExample folder under the user's local application data, with
                // English as the language.
                App.Current = new App(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HostExample"), "en");
                var ext = new TestCertUi3Ext { ProductWrite = new ProductWrite { Name = "VipCertTestProduct_LT", ShortName = "VIP", Status = ProductStatus.Installed } };
                ext.CreateUi();
                // The list is read after CreateUi has returned, so it holds whatever entries are
                // present at that point.
                foreach (ScanUiExt entry in AppUi.Current.ScanUiExtList)
                {
                    var button = new System.Windows.Controls.Button { Content = entry.DisplayName };
                    button.Click += (s, a) =>
                    {
                        ((IWindowViewModel)entry.UiViewModel).ShowDialog();
                        // This runs only after the dialog is closed. Each cast throws
                        // InvalidCastException if the entry's view model does not implement that
                        // interface.
                        MessageBox.Show(((IWindowVMResult)entry.UiViewModel).FinalResult.ToString());
                    };
                    panel.Children.Add(button);
                }
            };
            // Run shows the window and blocks until the application shuts down.
            application.Run(window);
        }
    }
}
