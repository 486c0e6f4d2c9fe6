/*
 * Cumulative levels: each value's bits include all lower levels' bits.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    [Flags]
    public enum LogLevel
    {
        Off = 0x0,
        Error = 0x1,
        Warning = 0x3,
        Info = 0x7,
        Debug = 0xF
    }
}
