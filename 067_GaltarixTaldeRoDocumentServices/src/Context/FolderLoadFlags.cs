/*
 * Bit flags for a folder load; All combines Documents and Extensions, giving the value 3, and
 * Default, 0, sets no bit.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    [Flags]
    public enum FolderLoadFlags
    {
        Default = 0,
        Documents = 1 << 0,
        Extensions = 1 << 1,
        All = Documents | Extensions,
        DocumentReferenced = 1,
        FolderReferenced = 2,
        SimpleValues = 4,
        SubFolders = 8,
        DocumentTypes = 16,
        Fields = 32,
        MetaData = 64,
    }
}
