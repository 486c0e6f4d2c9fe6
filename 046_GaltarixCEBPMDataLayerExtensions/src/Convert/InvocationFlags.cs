/*
 * Bit flags adjusting an invocation; each is a distinct power of two, so any of the four can be
 * combined, and None clears them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [Flags]
    [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "These are Flags and they should be named as Flags.")]
    internal enum InvocationFlags
    {
        None = 0,

        CheckDefault = 1,

        Const = 2,

        XmlOnly = 4,

        IgnoreIfNotInXml = 8,
    }
}
