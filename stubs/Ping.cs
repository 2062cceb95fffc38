// Stand-in for UnityEngine.Ping (engine ICMP ping): a real ICMP echo to the given address, sent in the background.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends one echo request at construction. isDone turns true when a reply arrives, and stays false
    /// when no reply comes.
    /// </summary>
    public sealed class Ping
    {
        private const int _TIMEOUT_MS = 10000;

        /// <summary>Real time that a read of isDone waits for the reply: the host's frames run faster than real
        /// time, and this keeps a pending echo in step with the game's clock (Unity's frames take real time).</summary>
        private const int _WAIT_PER_READ_MS = 50;

        private volatile bool _isDone;
        private readonly Task _echo;

        public Ping(string address)
        {
            _echo = Task.Run(() => Send(address));
        }

        public bool isDone { get { if (!_isDone) _echo.Wait(_WAIT_PER_READ_MS); return _isDone; } }

        private async Task Send(string address)
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    PingReply reply = await ping.SendPingAsync(address, _TIMEOUT_MS).ConfigureAwait(false);
                    if (reply.Status == IPStatus.Success)
                    {
                        _isDone = true;
                    }
                }
            }
            catch (Exception)
            {
                // No reply: the ping stays not done.
            }
        }
    }
}
