// Stand-in for a Microsoft SQL Server host, which cannot be had here: listens on 127.0.0.1 at an
// ephemeral port and answers the TDS login (PRELOGIN without encryption, LOGIN7 with LOGINACK and DONE),
// so that SqlConnection.Open() succeeds and Close() closes. It runs no queries.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    /// <summary>
    /// Accepts loopback TCP clients on a background thread and serves each one on its own thread.
    /// It reads each 8-byte TDS header and the body whose length the header gives, then answers
    /// prelogin and login packets with fixed replies. It sends nothing for any other packet type,
    /// where a real server would answer. Dispose stops the listener, which ends the accept loop
    /// through the caught exception.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public Server()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Connection string to this server, without pooling.
        /// </summary>
        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + ((IPEndPoint)_listener.LocalEndpoint).Port + ";User ID=u;Password=p;Pooling=false"; }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var header = new byte[8];
                while (Read(stream, header) && Read(stream, new byte[(header[2] << 8 | header[3]) - 8]))
                {
                    if (header[0] == 0x12)
                    {
                        // VERSION 15.0.2000.0 and ENCRYPTION = ENCRYPT_NOT_SUP
                        Write(stream, 0x04, new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
                    }
                    else if (header[0] == 0x10)
                    {
                        Write(stream, 0x04, LoginAckAndDone());
                    }
                }
            }
        }

        private static byte[] LoginAckAndDone()
        {
            var name = Encoding.Unicode.GetBytes("SqlServer");
            var length = 1 + 4 + 1 + name.Length + 4;
            var token = new byte[3 + length + 13];
            token[0] = 0xAD;
            token[1] = (byte)length;
            token[2] = (byte)(length >> 8);
            token[3] = 0x01;
            token[4] = 0x74;
            token[7] = 0x04;
            token[8] = (byte)(name.Length / 2);
            name.CopyTo(token, 9);
            token[9 + name.Length] = 15;
            token[3 + length] = 0xFD;
            return token;
        }

        private static bool Read(NetworkStream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static void Write(NetworkStream stream, byte type, byte[] data)
        {
            var length = 8 + data.Length;
            var packet = new byte[length];
            packet[0] = type;
            packet[1] = 0x01;
            packet[2] = (byte)(length >> 8);
            packet[3] = (byte)length;
            packet[6] = 1;
            data.CopyTo(packet, 8);
            stream.Write(packet, 0, length);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
