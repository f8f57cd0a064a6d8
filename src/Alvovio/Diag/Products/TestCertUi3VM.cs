/*
 * Backs the certificate test window: it tracks the chosen server, the picked file and whether a
 * password was typed, to decide if Test is enabled. Each Test click opens a modal TestingCertVM
 * window and keeps its VipCertStatus if a test produced a status. Construction sends a PingStart
 * and records the start time. WindowClosing then turns any kept statuses into an RptVipCertTest
 * report and sends a PingStop with the same guid and the elapsed seconds, so the two pings pair
 * up.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Forms;

using Alvovio.Diag;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Framework.Language;
using Alvovio.Diag.Framework.WinApi;
using Alvovio.Diag.Product.Ext;
using Alvovio.Diag.Ui;
using Alvovio.Diag.Ui.Net3;
using Alvovio.Diag.Reporting;
using Alvovio.Help;
using Alvovio.Help.UI;
using Alvovio.Help.Pings;


namespace Alvovio.Diag.Products
{
    /// <summary>
    /// Interaction logic for TestCertUi3.xaml
    /// </summary>
    [Localize]
    public class TestCertUi3VM : WindowViewModel<TestCertUi3>, IWindowVMResult, IWindowViewModel
    {
        /// <summary>
        /// Makes the UiAction perf ping go out once per window, on the first Test click only.
        /// </summary>
        private bool _HasUiActionBeenSent;

        /// <summary>
        /// Shared by PingStart in the constructor and PingStop in WindowClosing so both pings name
        /// the same scan.
        /// </summary>
        private string _ScanGuid = SdGuid.Guid();
        private const string VipCertTest = "VipCertTest";
        /// <summary>
        /// One entry per completed test, in click order; three tests with statuses give three
        /// entries in the report.
        /// </summary>
        private List<VipCertStatus> _VipCertStatusList = new List<VipCertStatus>();
        private DateTime _StartTime;
        private FinalResultType _FinalResult;

        public LtString TitleStr { get; set; }

        public FinalResultType FinalResult
        {
            get { return _FinalResult; }
        }

        public string VipServer
        {
            get { return "vipservices-auth.verisign.com"; }
        }

        private bool _IsVipChecked;
        /// <summary>
        /// The setter notifies only IsTestEnabled; the radio that shows this value is set by the
        /// constructor's default and then by the Checked handlers.
        /// </summary>
        public bool IsVipChecked
        {
            get
            {
                return _IsVipChecked;
            }
            set
            {
                _IsVipChecked = value;
                OnPropertyChanged("IsTestEnabled");
            }
        }
        private string _TestServer;
        /// <summary>
        /// Bound with UpdateSourceTrigger=PropertyChanged, so every keystroke re-runs
        /// IsTestEnabled.
        /// </summary>
        public string TestServer
        {
            get
            {
                return _TestServer;
            }
            set
            {
                _TestServer = value;
                OnPropertyChanged("IsTestEnabled");
            }
        }
        private string _File;
        public string File
        {
            get { return _File; }
            set 
            { 
                // The setter notifies IsTestEnabled only; FileClicked raises "File" itself so the
                // read-only text box shows the new path.
                _File = value;
                OnPropertyChanged("IsTestEnabled");
            }
        }

        public bool IsTestEnabled
        {
            get
            {
                bool isVipServerOrTestServerOk = IsVipChecked || !String.IsNullOrEmpty(TestServer);
                // The password is read from the box on every evaluation, and the wrapper is
                // disposed at the end of the using block. Example: server chosen, file picked,
                // empty password gives false, so Test stays disabled.
                using (var securePassword = new SdSecureString(View.PasswordBox))
                {
                    return
                         (isVipServerOrTestServerOk && !String.IsNullOrEmpty(File) && !SdSecureStringBase.IsNullOrEmpty(securePassword));
                }
            }
        }

        public TestCertUi3VM()
        {
            // Starts with the hosted service selected, so Test needs only a file and a password.
            IsVipChecked = true;
            TitleStr = "VipCertTestTitle_LT";
            // Gives the window an owner, which CenterOwner in the XAML needs to centre it.
            View.Owner = System.Windows.Application.Current.MainWindow;

            new PingStart(TestCertUi3VM.VipCertTest, _ScanGuid);
            // Start point for the elapsed seconds that PingStop reports on closing.
            _StartTime = DateTime.Now;
        }

        internal void FileClicked()
        {
            using (DbLang dbLang = App.Current.OpenDbLang())
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    // The dialog's title and filter text are looked up for App.Current.Iso;
                    // CheckFileExists stops a path that does not exist from being returned.
                    dlg.Title = dbLang.Text("VipPickCert_LT", App.Current.Iso);
                    dlg.CheckFileExists = true;
                    dlg.CheckPathExists = true;
                    dlg.DefaultExt = ".p12";
                    dlg.Filter = dbLang.Text("P12FileFilter_LT", App.Current.Iso);

                    // Show open file dialog box
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result replaces File; cancelling keeps the earlier file.
                        File = dlg.FileName;
                        OnPropertyChanged("File");
                    }
                }
            }
        }

        internal void TestClicked()
        {
            if (!_HasUiActionBeenSent)
            {
                //Perf logging
                JsonPing.Send(new UiAction() { Activity = UiActivityType.Enter, Mode = UiModeType.Basic });
                _HasUiActionBeenSent = true;
            }

            // The user-typed TestServer is used only when the hosted-service radio is not checked.
            string server = IsVipChecked ? VipServer : TestServer;
            SecureString password = null;
            // smart pointer will zero secure string to keep sensitive data off the heap
            using (var securePassword = new SdSecureString(View.PasswordBox))
            {
                // password keeps the SecureString returned by Detach after the wrapper is
                // disposed, and is then passed to TestingCertVM.
                password = securePassword.Detach();
            }
            var vipTestingCert = new TestingCertVM(server, File, password);
            vipTestingCert.View.Owner = System.Windows.Application.Current.MainWindow;
            // VipCertStatus is read only after ShowDialog returns, once the testing window is
            // closed.
            vipTestingCert.ShowDialog();
            //VipTestingCert will only return its VipCertStatus if the test was actually performed
            if (vipTestingCert.VipCertStatus.Status != VipCertStatus.StatusType.NoStatus)
            {
                _VipCertStatusList.Add(vipTestingCert.VipCertStatus);
            }
        }

        internal void WindowClosing()
        {
            PingStop.StatusType statusType = PingStop.StatusType.Skipped;
            // The list is created with the object and never reassigned, so Count alone decides
            // between a report with Success and Skipped.
            if (_VipCertStatusList != null && _VipCertStatusList.Count > 0)
            {
                RptVipCertTest rpt = new RptVipCertTest(_VipCertStatusList);
                rpt.DirectCmd(new ObjectName(), null);
                _FinalResult = FinalResultType.ReportAvailable;
                statusType = PingStop.StatusType.Success;
            }
            // Measured from construction to closing: a window open for 90 seconds reports 90.
            TimeSpan totalTime = DateTime.Now.Subtract(_StartTime);
            new PingStop(TestCertUi3VM.VipCertTest, _ScanGuid, statusType, totalTime.TotalSeconds);
        }

        internal void PasswordChanged()
        {
            OnPropertyChanged("IsTestEnabled");
        }

    }
}
