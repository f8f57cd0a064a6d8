/*
 * Runs one certificate test and shows its outcome. The constructor builds a VipCertStatus for the
 * server and file and gives it with the password to TestVipCert. When the view loads, Test runs on
 * a BackgroundWorker, and on completion the progress bar is hidden and VipResults is filled from
 * the status. The caller reads VipCertStatus after the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;

using Alvovio.Diag.Framework;
using Alvovio.Diag.Framework.Language;
using Alvovio.Diag.Product.Ext;
using Alvovio.Diag.Ui;
using Alvovio.Diag.Ui.Net3;
using Alvovio.Diag.Framework.WinApi;
using Alvovio.Diag.Reporting;
using Alvovio.Help;
using Alvovio.Help.UI;



namespace Alvovio.Diag.Products
{
    /// <summary>
    /// One name/value line in the results list of the testing window.
    /// </summary>
    public class VipResult
    {
        public VipResult(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }


    [Localize]
    public class TestingCertVM: WindowViewModel<TestingCert>
    {
        /// <summary>
        /// Its handlers are attached in the Loaded handler, so it starts only once the view is
        /// shown.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();


        /// <summary>
        /// Filled by TestVipCert during Test, read here on completion and by TestCertUi3VM
        /// afterwards.
        /// </summary>
        public VipCertStatus VipCertStatus { get; set; }
        /// <summary>
        /// A plain property with no built-in notification, so each change must be followed by
        /// OnPropertyChanged, as on completion.
        /// </summary>
        public bool IsTestingDisplayed { get; set; }
        /// <summary>
        /// A new List does not announce its own Adds, so the list is filled first and announced
        /// with one notice at the end.
        /// </summary>
        public List<VipResult> VipResults { get; set; }
        public LtString TitleStr { get; set; }
        private TestVipCert _TestVipCert;

        public TestingCertVM(string server, string fileName, SecureString password)
        {
            TitleStr = "VipTestingCert_LT";
            this.VipCertStatus = new VipCertStatus(server, fileName);
            _TestVipCert = new TestVipCert(VipCertStatus, password);
            IsTestingDisplayed = true;
            Loaded += new ViewModelEventHandler(TestingCertVM_Loaded);        
        }

        /// <summary>
        /// Starting in Loaded rather than the constructor lets the window and its progress bar show
        /// before the test begins.
        /// </summary>
        private void TestingCertVM_Loaded(object sender, object eventArgs)
        {
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // Run the time consuming test in a background thread so the progress indicator can be made visible not stuttery.
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, here the UI
        /// thread, so bindings can be updated directly.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsTestingDisplayed = false;
            OnPropertyChanged("IsTestingDisplayed");

            // dbLang supplies the server time text and uiLang the translated error text.
            using (DbLang dbLang = App.Current.Sdb.OpenDbLang())
            {
                using (DbLang uiLang = App.Current.OpenDbLang())
                {
                    VipResults = new List<VipResult>();
                    VipResults.Add(new VipResult("Server_LT", VipCertStatus.Server));
                    VipResults.Add(new VipResult("VIP_LT", VipCertStatus.FileName));

                    // Special handling for status because we want to keep the value in Db as "Error_LT".  But we don't want the displayed value to include "_LT"
                    if (VipCertStatus.Status.ToString().ToLower() == "error")
                    {
                        // The key is built by LtString.AppendLT from the status name and
                        // translated for UiProperties.Current.Iso, so the shown value is the
                        // translation rather than the raw name.
                        string key = LtString.AppendLT(VipCertStatus.Status.ToString());
                        VipResults.Add(new VipResult("Status_LT", LtStringEx.Translate(key, UiProperties.Current.Iso)));
                    }
                    else
                    {
                        // Status_LT values are defined as Success_LT and Unavailable_LT so we can just display the status as is.
                        VipResults.Add(new VipResult("Status_LT", VipCertStatus.Status.ToString()));
                    }
                    // An error adds its translated Result as the last line; any other status adds
                    // the server time instead.
                    if (VipCertStatus.Status == VipCertStatus.StatusType.Error)
                    {
                        string errorString = LtStringEx.Translate(VipCertStatus.Result, uiLang);
                        VipResults.Add(new VipResult("Error_LT", errorString));
                    }
                    else
                    {
                        VipResults.Add(new VipResult("ServerTime_LT", dbLang.Text(VipCertStatus.ServerTime.ToString())));
                    }
                }
            }
            OnPropertyChanged("VipResults");
        }

        /// <summary>
        /// Runs on the worker thread and touches no UI; its work reaches the UI only through
        /// VipCertStatus, read on completion.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            _TestVipCert.Test();
        }


    }
}
