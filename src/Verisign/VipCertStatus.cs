/*
 * The outcome of one certificate test: the server and file tested, the status, the server's
 * time on success and the language key of the error otherwise.
 */
using System;

namespace Alvovio.Diag.Products
{
    public class VipCertStatus
    {
        public enum StatusType
        {
            NoStatus,
            Success,
            Unavailable,
            Error
        }

        public VipCertStatus(string server, string fileName)
        {
            Server = server;
            FileName = fileName;
        }

        public string Server { get; private set; }
        public string FileName { get; private set; }
        public StatusType Status { get; set; }
        public DateTime? ServerTime { get; set; }
        public string Result { get; set; }
    }
}
