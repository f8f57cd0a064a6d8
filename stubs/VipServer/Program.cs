// Stand-in of the VIP authentication server.
// dotnet run --project stubs/VipServer -- PORT SERVER.p12 PASSWORD CA.crt
using System.Security.Cryptography.X509Certificates;

VipServerHost.Start(int.Parse(args[0]),
    X509CertificateLoader.LoadPkcs12FromFile(args[1], args[2]),
    X509CertificateLoader.LoadCertificateFromFile(args[3])).WaitForShutdown();
