/*
 * Starts a local SMTP server in a Python child process and exposes its port, so tests can point
 * the mail settings at it and read what was delivered. The constructor picks a free port, launches
 * the process and blocks until a TCP connect succeeds. Messages reads the Maildir files, and
 * Dispose kills the process and removes the directory. Construct it before sending and dispose of
 * it after the last read.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CYRAREL.ADV.Tests
{
    /// <summary>
    /// Runs Debian's aiosmtpd on a free local port, storing each message in a new Maildir.
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        /// <summary>
        /// A unique temp directory per instance keeps servers from sharing delivered mail.
        /// </summary>
        private readonly string _maildir = Path.Combine(Path.GetTempPath(), "maildir-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;
        public readonly int Port;

        public MailServer()
        {
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped straight away so the child process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + _maildir);
            // Polls every 100 ms until the server accepts a connection. A failed connect is
            // swallowed only while less than 20 seconds have passed and the process is still
            // running; after that the SocketException escapes the constructor.
            for (var waited = Stopwatch.StartNew(); ; Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                    {
                        return;
                    }
                }
                catch (SocketException) when (waited.Elapsed < TimeSpan.FromSeconds(20) && !_process.HasExited)
                {
                }
            }
        }

        /// <summary>The delivered messages, with quoted-printable soft breaks and '=' undone.</summary>
        public IList<string> Messages()
        {
            // Maildir moves finished messages into the new subfolder, which may not exist before
            // the first delivery, hence the empty list.
            string delivered = Path.Combine(_maildir, "new");
            return Directory.Exists(delivered)
                ? Directory.GetFiles(delivered).Select(f => File.ReadAllText(f).Replace("=\r\n", "").Replace("=\n", "").Replace("=3D", "=")).ToList()
                : new List<string>();
        }

        public void Dispose()
        {
            _process.Kill();
            // Waiting for exit before deleting stops the server from writing into the directory
            // while it is being removed.
            _process.WaitForExit();
            if (Directory.Exists(_maildir))
            {
                Directory.Delete(_maildir, true);
            }
        }
    }
}
