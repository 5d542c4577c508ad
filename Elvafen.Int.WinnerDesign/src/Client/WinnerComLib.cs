/*
 * Declares P/Invoke bindings to the native WinnerComLib.dll and the stdcall delegate type that the
 * library calls back through. The DLL is loaded on first call, so a missing file surfaces then.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvafen.Int.WinnerDesign.Client;

public sealed class WinnerComLib
{
    [DllImport("WinnerComLib.dll")] public static extern int InitWinnerCom(IntPtr clientId, IntPtr commandLine);
    [DllImport("WinnerComLib.dll")] public static extern int CloseWinnerCom();
    [DllImport("WinnerComLib.dll")] public static extern int RegisterCallback(CallbackFunc func);
    [DllImport("WinnerComLib.dll")] public static extern int IsWinnerInstalled(IntPtr winnerRegKey);
    [DllImport("WinnerComLib.dll")] public static extern int SendCommand(int eventId, IntPtr eventData);
    
    /// <summary>
    /// Keep the registered delegate instance referenced while native code may call it, because the
    /// garbage collector does not track the native function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] public delegate int CallbackFunc(int eventId, IntPtr eventData);
}
