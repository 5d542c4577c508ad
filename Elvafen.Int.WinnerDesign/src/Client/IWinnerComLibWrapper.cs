/*
 * Interface that mirrors the five WinnerComLib native imports one for one, with the same IntPtr
 * arguments and int results.
 */
using System;

namespace Elvafen.Int.WinnerDesign.Client;

public interface IWinnerComLibWrapper
{
    int IsWinnerInstalled(IntPtr winnerRegKey);
    int RegisterCallback(WinnerComLib.CallbackFunc func);
    int CloseWinnerCom();
    int InitWinnerCom(IntPtr clientId, IntPtr commandLine);
    int SendCommand(int eventId, IntPtr eventData);
}
