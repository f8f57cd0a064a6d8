/*
 * Tests a VIP client certificate: opens the .p12 file with the password and asks the server
 * https://{Server}/ with it as client certificate. The server certificate is checked as usual.
 * A success gives the server time from the Date header; a server that can't be reached gives
 * Unavailable; any other failure gives Error with its language key.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Alvovio.Diag.Products
{
    public class TestVipCert
    {
        private readonly VipCertStatus _VipCertStatus;
        private readonly SecureString _Password;

        public TestVipCert(VipCertStatus vipCertStatus, SecureString password)
        {
            _VipCertStatus = vipCertStatus;
            _Password = password;
        }

        public void Test()
        {
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(_VipCertStatus.FileName, _Password);
            }
            catch (Exception)
            {
                SetError("VipCertOpenError_LT");
                return;
            }
            using (certificate)
            using (var handler = new HttpClientHandler())
            {
                handler.ClientCertificateOptions = ClientCertificateOption.Manual;
                handler.ClientCertificates.Add(certificate);
                using (var client = new HttpClient(handler))
                {
                    try
                    {
                        using (HttpResponseMessage response = client.GetAsync("https://" + _VipCertStatus.Server + "/").GetAwaiter().GetResult())
                        {
                            if (!response.IsSuccessStatusCode)
                            {
                                SetError("VipHttpError_LT");
                                return;
                            }
                            _VipCertStatus.ServerTime = response.Headers.Date.HasValue ? response.Headers.Date.Value.LocalDateTime : (DateTime?)null;
                            _VipCertStatus.Status = VipCertStatus.StatusType.Success;
                        }
                    }
                    catch (Exception e) when (IsUnreachable(e))
                    {
                        _VipCertStatus.Status = VipCertStatus.StatusType.Unavailable;
                    }
                    catch (Exception)
                    {
                        SetError("VipConnectError_LT");
                    }
                }
            }
        }

        private void SetError(string result)
        {
            _VipCertStatus.Status = VipCertStatus.StatusType.Error;
            _VipCertStatus.Result = result;
        }

        /// <summary>
        /// Refused, unknown name or timeout: a SocketException right under the request's exception
        /// on .NET, the WebException status on .NET Framework, or the client's own timeout.
        /// </summary>
        private static bool IsUnreachable(Exception e)
        {
            if (e is TaskCanceledException)
            {
                return true;
            }
            var webException = e.InnerException as WebException;
            if (webException != null)
            {
                return webException.Status == WebExceptionStatus.ConnectFailure
                    || webException.Status == WebExceptionStatus.NameResolutionFailure
                    || webException.Status == WebExceptionStatus.Timeout;
            }
            return e.InnerException is SocketException;
        }
    }
}
