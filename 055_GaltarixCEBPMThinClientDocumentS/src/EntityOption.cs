/*
 * Bit flags for entity levels; All, 0x7FFF, sets fifteen bits.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Flags]
    internal enum EntityOption
    {
        None = 0x00,
        Folder = 0x1,
        Document = 0x2,
        Page = 0x4,

        All = 0x7FFF
    }
}
