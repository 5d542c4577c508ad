/*
 * Forwards each call unchanged to WinnerComLib under one lock, so no two calls into the native
 * library overlap, and returns the native result code as is.
 */
using System;

namespace Elvafen.Int.WinnerDesign.Client
{
    /// <summary>
    /// Direct calls into the native Winner bridge, serialized by a process-wide lock.
    /// </summary>
    public sealed class WinnerComLibWrapper : IWinnerComLibWrapper
    {
        /// <summary>
        /// Static, so every wrapper instance in the process shares this one lock.
        /// </summary>
        private static readonly object _locker = new();

        public int IsWinnerInstalled(IntPtr winnerRegKey)
        {
            lock (_locker)
            {
                return WinnerComLib.IsWinnerInstalled(winnerRegKey);
            }
        }

        public int RegisterCallback(WinnerComLib.CallbackFunc func)
        {
            lock (_locker)
            {
                return WinnerComLib.RegisterCallback(func);
            }
        }

        public int CloseWinnerCom()
        {
            lock (_locker)
            {
                return WinnerComLib.CloseWinnerCom();
            }
        }

        public int InitWinnerCom(IntPtr clientId, IntPtr commandLine)
        {
            lock (_locker)
            {
                return WinnerComLib.InitWinnerCom(clientId, commandLine);
            }
        }

        public int SendCommand(int eventId, IntPtr eventData)
        {
            lock (_locker)
            {
                return WinnerComLib.SendCommand(eventId, eventData);
            }
        }
    }
}
