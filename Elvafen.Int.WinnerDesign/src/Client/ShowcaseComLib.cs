/*
 * Declares the Showcase native entry points and the callback signature for P/Invoke. The callback
 * uses StdCall. String parameters use the default ANSI marshaling. SendCommand returns a raw
 * pointer that callers read as an ANSI string.
 */
using System.Runtime.InteropServices;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class ShowcaseComLib
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int CallbackFunc(int eventId, nint eventData);

        [DllImport(@"ShowcaseComLib.dll")]
        public static extern int RegisterCallback(CallbackFunc func);

        [DllImport(@"ShowcaseComLib.dll")]
        public static extern int InitShowcaseCom(string clientId, string logFolder, string initData);

        [DllImport(@"ShowcaseComLib.dll")]
        public static extern int CloseShowcaseCom();

        [DllImport(@"ShowcaseComLib.dll")]
        public static extern nint SendCommand(int eventId, string eventData);
    }
}
