/*
 * Fixed identifier for the default grouping, compared as an exact string.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class GroupingConstants
    {
        public const string DefaultGroupingId = "4FEE4E069417475DAC5D2C2E5C95CA49";
    }
}
