/*
 * Forwards each call straight to the ShowcaseComLib native functions, one call at a time.
 */
using System;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class ShowcaseComLibWrapper : IShowcaseComLibWrapper
    {
        /// <summary>
        /// The lock is static, so calls from every instance in the process share it. No two native
        /// calls run at once, and a slow SendCommand makes registration, initialization and close
        /// wait until it returns.
        /// </summary>
        private static readonly object _locker = new();

        public int RegisterCallback(ShowcaseComLib.CallbackFunc func)
        {
            lock (_locker)
            {
                return ShowcaseComLib.RegisterCallback(func);
            }
        }

        public int InitShowcaseCom(string clientId, string logFolder, string initData)
        {
            lock (_locker)
            {
                return ShowcaseComLib.InitShowcaseCom(clientId, logFolder, initData);
            }
        }

        public int CloseShowcaseCom()
        {
            lock (_locker)
            {
                return ShowcaseComLib.CloseShowcaseCom();
            }
        }

        public nint SendCommand(int eventId, string eventData)
        {
            lock (_locker)
            {
                return ShowcaseComLib.SendCommand(eventId, eventData);
            }
        }
    }
}
