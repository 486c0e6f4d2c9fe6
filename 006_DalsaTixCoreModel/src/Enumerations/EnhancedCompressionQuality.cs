/*
 * The levels are numbered in declared order, not by quality: High 0, Minimum 1, Low 2, Medium 3,
 * Maximum 4 and Lossless 5.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    public enum EnhancedCompressionQuality
    {
        High,
        Minimum,
        Low,
        Medium,
        Maximum,
        Lossless
    }
}
