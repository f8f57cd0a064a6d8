// Stand-in of the VIP authentication server: HTTPS on localhost with the given server
// certificate; it requires a client certificate that chains to the given CA, within its
// validity dates, and answers GET / with its current time.
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Server.Kestrel.Https;

public static class VipServerHost
{
    public static WebApplication Start(int port, X509Certificate2 serverCertificate, X509Certificate2 ca)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(port, listen => listen.UseHttps(https =>
        {
            https.ServerCertificate = serverCertificate;
            https.ClientCertificateMode = ClientCertificateMode.RequireCertificate;
            https.ClientCertificateValidation = (certificate, _, _) =>
            {
                using var chain = new X509Chain();
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.Add(ca);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                return chain.Build(certificate);
            };
        })));
        WebApplication app = builder.Build();
        app.MapGet("/", () => DateTime.Now.ToString("O"));
        app.Start();
        return app;
    }
}
