// Stand-in for UnityEngine.Ping (engine ICMP ping): a real ICMP echo to the given address, sent in the background.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends one echo request at construction. isDone turns true when a reply arrives; time is the
    /// round trip in milliseconds then, and -1 until then or when no reply comes (isDone stays false).
    /// </summary>
    public sealed class Ping
    {
        private const int _TIMEOUT_MS = 10000;

        private volatile bool _isDone;
        private volatile int _time = -1;

        public Ping(string address)
        {
            ip = address;
            Task.Run(() => Send(address));
        }

        public string ip { get; }

        public bool isDone { get { return _isDone; } }

        public int time { get { return _time; } }

        private async Task Send(string address)
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    PingReply reply = await ping.SendPingAsync(address, _TIMEOUT_MS).ConfigureAwait(false);
                    if (reply.Status == IPStatus.Success)
                    {
                        _time = (int)reply.RoundtripTime;
                        _isDone = true;
                    }
                }
            }
            catch (Exception)
            {
                // No reply: the ping stays not done, time -1.
            }
        }
    }
}
