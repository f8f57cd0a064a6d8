/*
 * Checks that the report writes one tab-separated row per status, in list order, to
 * VipCertTest.txt in a temporary App data folder.
 */
using Alvovio.Diag.Framework;
using Alvovio.Diag.Products;
using Alvovio.Help;

namespace Verisign.Tests;

public class RptVipCertTestTests
{
    [Fact]
    public void Report_HoldsOneRowPerStatusWithStoredKeys()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // DirectCmd writes into App.Current.DataFolder, so App.Current has to be set first.
        App.Current = new App(folder, "en");
        DateTime time = DateTime.Now;
        var success = new VipCertStatus("vip.example", "a.p12") { Status = VipCertStatus.StatusType.Success, ServerTime = time };
        var error = new VipCertStatus("vip.example", "b.p12") { Status = VipCertStatus.StatusType.Error, Result = "VipCertOpenError_LT" };

        new RptVipCertTest(new List<VipCertStatus> { success, error }).DirectCmd(new ObjectName(), null!);

        // The success row ends with the time's default string form. The error row holds the Result
        // key in place of the time. Each status appears with _LT appended.
        Assert.Equal(new[] { $"vip.example\ta.p12\tSuccess_LT\t{time}", "vip.example\tb.p12\tError_LT\tVipCertOpenError_LT" },
            File.ReadAllLines(Path.Combine(folder, "VipCertTest.txt")));
        Directory.Delete(folder, true);
    }
}
