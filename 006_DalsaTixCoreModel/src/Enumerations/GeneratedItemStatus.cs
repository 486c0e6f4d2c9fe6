namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Not a data contract; InProgress is 0, so an unset value reads as in progress.
    /// </summary>
    public enum GeneratedItemStatus
    {
        InProgress = 0,
        Success,
        Failed,
        Generated = 3,
        NotGenerated = 4,
        ReadyToProcess = 5,
        Complete = 6,
        Completed = 7,
        Error = 8,
        ErrorSkip = 9,
    }
}
