// Stand-in for the network time (NTP) server that the game asks for the time: a small UDP NTP server on loopback answering with this machine's clock.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Answers each NTP client request (a packet of at least 48 bytes, mode 3) with a 48-byte server
/// reply (mode 4, stratum 1) whose receive and transmit timestamps are Clock() in NTP format:
/// big-endian seconds since 1900-01-01 UTC in bytes 40-43 and the fraction in bytes 44-47 for the
/// transmit time; the request's transmit time is echoed as the originate time (bytes 24-31).
/// </summary>
public sealed class NetworkTimeServer
{
    private static readonly DateTime _ntpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private readonly object _lock = new object();
    private UdpClient _socket;
    private Thread _thread;

    /// <summary>The time the server tells; this machine's UTC clock unless a caller replaces it.</summary>
    public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

    /// <summary>The bound loopback port while running, else 0.</summary>
    public int Port { get; private set; }

    /// <summary>
    /// Binds 127.0.0.1:port (0 = any free port), starts answering in the background and returns
    /// the bound port. Calling it while running returns the current port.
    /// </summary>
    public int Start(int port = 0)
    {
        lock (_lock)
        {
            if (_socket != null)
            {
                return Port;
            }

            var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            _socket = socket;
            Port = ((IPEndPoint)socket.Client.LocalEndPoint).Port;
            _thread = new Thread(() => Serve(socket)) { IsBackground = true, Name = "NetworkTimeServer" };
            _thread.Start();
            return Port;
        }
    }

    public void Stop()
    {
        Thread thread;
        lock (_lock)
        {
            if (_socket == null)
            {
                return;
            }

            _socket.Close();
            _socket = null;
            thread = _thread;
            _thread = null;
            Port = 0;
        }

        thread.Join(1000);
    }

    private void Serve(UdpClient socket)
    {
        while (true)
        {
            byte[] request;
            var client = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                request = socket.Receive(ref client);
            }
            catch (SocketException)
            {
                // A client's ICMP "port unreachable" may surface here; the socket is still usable
                // unless it was closed.
                if (!ReferenceEquals(Volatile.Read(ref _socket), socket))
                {
                    return;
                }
                continue;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (NullReferenceException)
            {
                // UdpClient.Receive racing Stop's Close finds its socket already dropped.
                return;
            }

            DateTime received = Now();
            if (request.Length < 48 || (request[0] & 0x07) != 3)
            {
                continue;
            }

            byte[] reply = Reply(request, received);
            try
            {
                socket.Send(reply, reply.Length, client);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
                return;
            }
        }
    }

    private byte[] Reply(byte[] request, DateTime received)
    {
        var reply = new byte[48];
        int version = (request[0] >> 3) & 0x07;
        if (version == 0)
        {
            version = 4;
        }

        reply[0] = (byte)((version << 3) | 4); // leap indicator 0, version as asked, mode 4 (server)
        reply[1] = 1;                           // stratum 1: a primary reference
        reply[2] = request[2];                  // poll interval as asked
        reply[3] = 0xEC;                        // precision 2^-20 s
        reply[12] = (byte)'L';                  // reference id "LOCL": the local clock
        reply[13] = (byte)'O';
        reply[14] = (byte)'C';
        reply[15] = (byte)'L';
        Array.Copy(request, 40, reply, 24, 8);  // originate = the client's transmit time

        WriteTimestamp(reply, 16, received);    // reference
        WriteTimestamp(reply, 32, received);    // receive
        WriteTimestamp(reply, 40, Now());       // transmit
        return reply;
    }

    private DateTime Now()
    {
        DateTime now = Clock();
        return now.Kind == DateTimeKind.Local ? now.ToUniversalTime() : DateTime.SpecifyKind(now, DateTimeKind.Utc);
    }

    private static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
    {
        long ticks = (utc - _ntpEpoch).Ticks;
        ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
        ulong fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;

        buffer[offset + 0] = (byte)(seconds >> 24);
        buffer[offset + 1] = (byte)(seconds >> 16);
        buffer[offset + 2] = (byte)(seconds >> 8);
        buffer[offset + 3] = (byte)seconds;
        buffer[offset + 4] = (byte)(fraction >> 24);
        buffer[offset + 5] = (byte)(fraction >> 16);
        buffer[offset + 6] = (byte)(fraction >> 8);
        buffer[offset + 7] = (byte)fraction;
    }
}
