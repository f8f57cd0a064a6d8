/*
 * Code-behind for the certificate test window: each control event is handed to a TestCertUi3VM
 * method, which does the work and raises the change notices that the XAML bindings react to. The
 * handlers fetch the view model from DataContext with "as", so they require DataContext to be a
 * TestCertUi3VM; otherwise ViewModel is null. TestCertUi3Ext plugs the window into the scan list:
 * CreateUi must run first, because it builds the display name and view model that DisplayName and
 * SetTranslation use.
 */
using System.Windows;
using System.Windows.Controls;
using Alvovio.Diag.Database;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Ui;
using Alvovio.Diag.Ui.Net3;
using Alvovio.Diag.Framework.WinApi;



namespace Alvovio.Diag.Products
{
    /// <summary>
    /// Interaction logic for TestCertUi3.xaml
    /// </summary>
    public partial class TestCertUi3 : Window
    {
        private TestCertUi3VM ViewModel
        {
            get { return DataContext as TestCertUi3VM; }
        }

        public TestCertUi3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The radio's IsChecked binding is OneWay, so IsVipChecked changes only through these two
        /// Checked handlers, and each change makes IsTestEnabled be checked again.
        /// </summary>
        private void Vip_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.IsVipChecked = true;
        }

        private void Server_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.IsVipChecked = false;
        }

        private void File_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.FileClicked();
        }

        private void Test_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TestClicked();
        }

        /// <summary>
        /// Closing is never cancelled; WindowClosing builds the report and sends the stop ping
        /// while the window is still open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ViewModel.WindowClosing();
        }

        /// <summary>
        /// Password is not a bindable property of PasswordBox, so this event is the only way the
        /// Test button's enabled state follows what is typed.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.PasswordChanged();
        }

    }


    public class TestCertUi3Ext : ScanUiExt
    {
        private LtString _DisplayName;

        public override string DisplayName
        {
            get { return _DisplayName.Text; }
        }

        public override string ShortName
        {
            get { return ProductWrite.ShortName; }
        }

        public override ProductStatus Status
        {
            get { return ProductWrite.Status; }
        }

        /// <summary>
        /// Registers this extension in AppUi.Current.ScanUiExtList only after its display name and
        /// view model exist, so anything reading the list finds them ready.
        /// </summary>
        public override void CreateUi()
        {
            _DisplayName = new LtString(ProductWrite.Name);
            UiViewModel = new TestCertUi3VM();
            AppUi.Current.ScanUiExtList.Add(this);
        }

        public override void UiSettingsSave()
        {
            // This is a scan only product. There are no settings to change.
        }

        public override void UiSettingsClear()
        {
        }

        public override void UiSettingsRestore()
        {
        }

        public override void UiSettingsCancel()
        {
        }

        /// <summary>
        /// _DisplayName is only set in CreateUi, so this throws if it is called before CreateUi.
        /// </summary>
        public override void SetTranslation(string iso, DbLang dbLang)
        {
            _DisplayName.SetTranslation(iso, dbLang);
        }
    }
}
