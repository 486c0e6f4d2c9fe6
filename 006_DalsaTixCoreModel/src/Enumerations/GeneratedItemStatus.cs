/*
 * Processing states of a generated item; InProgress is 0 and the default, and values 3, 6, 7 and 8
 * have no member.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    public enum GeneratedItemStatus
    {
        InProgress = 0,
        Success,
        Failed,
        NotGenerated = 4,
        ReadyToProcess = 5,
        ErrorSkip = 9,
    }
}
