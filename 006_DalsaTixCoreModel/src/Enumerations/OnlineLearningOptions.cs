/*
 * Flags enum whose shifts give GenericExtraction 2, Specific 4 and Limloc 8, so
 * GenericClassification | Specific is 5 and None (0) means no option is set.
 */
using System;

namespace DalsaTix.Core.Model.Enumerations
{
    [Flags]
    public enum OnlineLearningOptions
    {
        None = 0,
        GenericClassification = 1,
        GenericExtraction = 2 << 0,
        Specific = 2 << 1,
        Limloc = 2 << 2,
    }
}
