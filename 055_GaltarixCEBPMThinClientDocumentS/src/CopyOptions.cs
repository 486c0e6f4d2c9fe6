/*
 * Flags that choose what a document copy includes.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Flags]
    public enum CopyOptions
    {
        Default = 0x01,
        DocumentType = 0x02,
        All = 0x04,
        /// <summary>
        /// DocumentProperties and FieldsOnly both equal Default, 0x01.
        /// </summary>
        DocumentProperties = Default,
        DocumentAndFields = All,
        DocumentOnly = DocumentType,
        FieldsOnly = Default,
    }
}
