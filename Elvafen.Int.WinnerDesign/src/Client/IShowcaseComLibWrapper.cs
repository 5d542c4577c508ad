/*
 * Interface over the Showcase library: register a callback, initialize, close, and send commands
 * that return a raw pointer.
 */
using System;

namespace Elvafen.Int.WinnerDesign.Client;

public interface IShowcaseComLibWrapper
{
    int RegisterCallback(ShowcaseComLib.CallbackFunc func);
    int InitShowcaseCom(string clientId, string logFolder, string initData);
    int CloseShowcaseCom();
    IntPtr SendCommand(int eventId, string eventData);
}
