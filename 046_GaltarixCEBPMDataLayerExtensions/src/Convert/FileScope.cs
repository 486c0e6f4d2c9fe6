/*
 * Flags naming the file kinds a type applies to, folder or document, which can be combined.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [Flags]
    internal enum FileScope
    {
        XFolder = 1,
        XDocument = 2
    }
}
