/*
 * Bit flags for starting sessions that combine, e.g. ReadOnly | ResumeInactive equals 5.
 */
using System;
namespace Elvafen.Integration.Winner
{
    [Flags]
    public enum SessionOptions
    {
        None = 0,
        ReadOnly = 1 << 0,
        ReplaceInactive = 1 << 1,
        ResumeInactive = 1 << 2,
    }

}
