using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Reads the current time from a network time (NTP) server, so that offline time and daily
/// rewards do not depend on the device clock.
/// </summary>
public static class NetworkTime
{
    /// <summary>
    /// The NTP server (host name or address) and its UDP port.
    /// </summary>
    public static string server = "pool.ntp.org";
    public static int port = 123;

    private const int _TIMEOUT_MS = 2000;
    private static readonly DateTime _ntpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The server's time, as local time when toLocalTime is set, else UTC. default(DateTime) when
    /// no time can be had: no network, no answer within the timeout, or a malformed answer.
    /// </summary>
    public static DateTime GetNetworkTime(bool toLocalTime)
    {
        try
        {
            // An IPv4 address is preferred; a name may resolve to both kinds.
            IPAddress[] addresses = Dns.GetHostAddresses(server);
            IPAddress address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork);
            if (address == null && addresses.Length > 0)
            {
                address = addresses[0];
            }
            if (address == null)
            {
                return default(DateTime);
            }

            // A client request: leap indicator 0, version 3, mode 3 (client).
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B;
            int received;
            using (Socket socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.SendTimeout = _TIMEOUT_MS;
                socket.ReceiveTimeout = _TIMEOUT_MS;
                socket.Connect(new IPEndPoint(address, port));
                socket.Send(ntpData);
                received = socket.Receive(ntpData);
            }

            // Only a server reply (mode 4) of full length is read.
            if (received < 48 || (ntpData[0] & 0x07) != 4)
            {
                return default(DateTime);
            }

            // The transmit timestamp: big-endian seconds since 1900 (bytes 40-43) and fraction
            // (bytes 44-47).
            ulong seconds = ReadUInt32(ntpData, 40);
            ulong fraction = ReadUInt32(ntpData, 44);
            if (seconds == 0)
            {
                return default(DateTime);
            }
            long ticks = (long)(seconds * TimeSpan.TicksPerSecond + fraction * TimeSpan.TicksPerSecond / 0x100000000UL);
            DateTime utc = _ntpEpoch.AddTicks(ticks);
            return toLocalTime ? utc.ToLocalTime() : utc;
        }
        catch (Exception)
        {
            return default(DateTime);
        }
    }

    private static ulong ReadUInt32(byte[] data, int offset)
    {
        return ((ulong)data[offset] << 24) | ((ulong)data[offset + 1] << 16) | ((ulong)data[offset + 2] << 8) | data[offset + 3];
    }
}
