/*
 * All certificate files are written to Folder and protected with Password, and they exist before
 * the server is started. The CA goes into the CurrentUser Root store so that the client's ordinary
 * check of the server certificate accepts the localhost certificate. Dispose reverses these steps:
 * it stops the server, removes the CA and deletes the folder.
 */
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;

namespace Verisign.Tests;

/// <summary>
/// Makes a CA with a server and a client certificate, and a client certificate of another CA;
/// trusts the CA in the CurrentUser Root store and runs the stand-in VIP server on a free port.
/// </summary>
public sealed class VipServerFixture : IDisposable
{
    public const string Password = "secret";
    public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;
    public string Server { get; }
    /// <summary>
    /// Field initializers run before the constructor body, so _Ca is already available when the
    /// constructor issues certificates with it.
    /// </summary>
    private readonly X509Certificate2 _Ca = MakeCa("CN=Test VIP CA");
    private readonly WebApplication _Server;

    public VipServerFixture()
    {
        using X509Certificate2 otherCa = MakeCa("CN=Other CA");
        // client.p12 and other.p12 share the subject name and the password, and differ only in
        // their issuing CA.
        File.WriteAllBytes(Path.Combine(Folder, "client.p12"), Issue(_Ca, "CN=client", "1.3.6.1.5.5.7.3.2"));
        File.WriteAllBytes(Path.Combine(Folder, "other.p12"), Issue(otherCa, "CN=client", "1.3.6.1.5.5.7.3.2"));
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            // The copy loaded from RawData carries only the public certificate, so the store
            // receives no private key.
            store.Add(X509CertificateLoader.LoadCertificate(_Ca.RawData));
        }
        int port = FreePort();
        // The server certificate is issued by _Ca for localhost. Its PKCS#12 bytes are exported
        // with Password, so they are loaded with the same password.
        _Server = VipServerHost.Start(port, X509CertificateLoader.LoadPkcs12(Issue(_Ca, "CN=localhost", "1.3.6.1.5.5.7.3.1"), Password), _Ca);
        Server = "localhost:" + port;
    }

    public static int FreePort()
    {
        // Binding to port 0 lets the operating system choose a free port. Stopping the listener
        // releases that port for the caller to use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// TestVipCert takes a SecureString, so the text is added one character at a time.
    /// </summary>
    public static SecureString Secure(string text)
    {
        var secure = new SecureString();
        foreach (char c in text)
        {
            secure.AppendChar(c);
        }
        return secure;
    }

    private static X509Certificate2 MakeCa(string name)
    {
        using RSA key = RSA.Create(2048);
        var request = new CertificateRequest(name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // The basic-constraints extension marks this certificate as a CA with no path length
        // limit, so chain building accepts it as an issuer.
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        // The certificate is valid from one day ago until one day ahead.
        return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
    }

    /// <summary>
    /// Each certificate gets its own new key. The localhost DNS name makes the HTTPS host name
    /// check pass. The validity dates copy the CA's, because Create throws for dates outside the
    /// issuer's. The serial number is 8 random bytes.
    /// </summary>
    private static byte[] Issue(X509Certificate2 ca, string name, string usage)
    {
        using RSA key = RSA.Create(2048);
        var request = new CertificateRequest(name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid(usage) }, false));
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        using X509Certificate2 certificate = request.Create(ca, ca.NotBefore, ca.NotAfter, RandomNumberGenerator.GetBytes(8));
        using X509Certificate2 withKey = certificate.CopyWithPrivateKey(key);
        // The private key is attached so that the PKCS#12 export holds it, protected with
        // Password.
        return withKey.Export(X509ContentType.Pkcs12, Password);
    }

    public void Dispose()
    {
        // The server is stopped before its CA is removed and its files are deleted.
        _Server.StopAsync().Wait();
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            store.Remove(_Ca);
        }
        Directory.Delete(Folder, true);
    }
}
