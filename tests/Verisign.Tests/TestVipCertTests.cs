using Alvovio.Diag.Products;

namespace Verisign.Tests;

/// <summary>
/// xUnit creates a single fixture shared by all tests in this class and disposes it after the last
/// of them.
/// </summary>
public class TestVipCertTests : IClassFixture<VipServerFixture>
{
    private readonly VipServerFixture _Fixture;

    public TestVipCertTests(VipServerFixture fixture)
    {
        _Fixture = fixture;
    }

    private VipCertStatus Run(string server, string file, string password)
    {
        var status = new VipCertStatus(server, Path.Combine(_Fixture.Folder, file));
        new TestVipCert(status, VipServerFixture.Secure(password)).Test();
        return status;
    }

    [Fact]
    public void GoodCertificate_GivesSuccessWithServerTime()
    {
        VipCertStatus status = Run(_Fixture.Server, "client.p12", VipServerFixture.Password);

        Assert.Equal(VipCertStatus.StatusType.Success, status.Status);
        // ServerTime comes from the Date header in local time, so it is checked to within one
        // minute of now.
        Assert.InRange(status.ServerTime!.Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void WrongPassword_GivesOpenError()
    {
        VipCertStatus status = Run(_Fixture.Server, "client.p12", "wrong");

        Assert.Equal(VipCertStatus.StatusType.Error, status.Status);
        Assert.Equal("VipCertOpenError_LT", status.Result);
    }

    [Fact]
    public void CertificateOfAnotherCa_GivesConnectError()
    {
        // other.p12 opens with the right password, but the server rejects it because it does not
        // chain to the server's CA. That failure is expected to be reported as VipConnectError_LT,
        // not as Unavailable.
        VipCertStatus status = Run(_Fixture.Server, "other.p12", VipServerFixture.Password);

        Assert.Equal(VipCertStatus.StatusType.Error, status.Status);
        Assert.Equal("VipConnectError_LT", status.Result);
    }

    [Fact]
    public void NothingListening_GivesUnavailable()
    {
        // FreePort gives a port it has just released, so nothing is listening there and the
        // connection is refused.
        VipCertStatus status = Run("localhost:" + VipServerFixture.FreePort(), "client.p12", VipServerFixture.Password);

        Assert.Equal(VipCertStatus.StatusType.Unavailable, status.Status);
    }
}
