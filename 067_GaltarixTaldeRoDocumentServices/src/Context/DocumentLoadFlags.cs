/*
 * Bit flags for a document load; All combines Pages, Images and Extensions, giving the value 7,
 * and Default is 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    [Flags]
    public enum DocumentLoadFlags
    {
        Default = 0,
        Pages = 1 << 0,
        Images = 1 << 1,
        Extensions = 1 << 2,
        All = Pages | Images | Extensions,
        LoadAnnotations = 1,
        LoadFields = 2,
        LoadPages = 4,
        Fields = 1 << 3,
        AllTables = 1 << 4,
    }
}
