/*
 * The report of the certificate tests: one tab-separated line per status, in the order given,
 * written to VipCertTest.txt in the App's data folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvovio.Diag.Framework;
using Alvovio.Help;

namespace Alvovio.Diag.Products
{
    public class RptVipCertTest
    {
        private readonly List<VipCertStatus> _VipCertStatusList;

        public RptVipCertTest(List<VipCertStatus> vipCertStatusList)
        {
            _VipCertStatusList = vipCertStatusList;
        }

        /// <summary>
        /// The status is stored as its language key; an error stores its result key where the
        /// others store the server time.
        /// </summary>
        public void DirectCmd(ObjectName objectName, object parameter)
        {
            IEnumerable<string> rows = _VipCertStatusList.Select(status => string.Join("\t",
                status.Server,
                status.FileName,
                LtString.AppendLT(status.Status.ToString()),
                status.Status == VipCertStatus.StatusType.Error ? status.Result : status.ServerTime.ToString()));
            File.WriteAllLines(Path.Combine(App.Current.DataFolder, "VipCertTest.txt"), rows);
        }
    }
}
