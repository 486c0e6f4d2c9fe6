/*
 * Bit flags for export content; 0x03 requests both formats.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Flags]
    public enum DocumentExportFormats
    {
        PageImages = 0x01,
        SourceDocument = 0x02,
    }
}
