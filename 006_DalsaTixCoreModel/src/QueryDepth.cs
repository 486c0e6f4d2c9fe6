namespace DalsaTix.Core.Model
{
    /// <summary>
    /// How much of an item a query reads: its identity only, its summary, or its data as well.
    /// </summary>
    public enum QueryDepth
    {
        Identity = 0,
        Summary = 1,
        Data = 2
    }
}
