namespace DalsaTix.Core.Activities
{
    /// <summary>
    /// How a .NET activity assembly is located (0 is a file path, 3 is the assembly store).
    /// </summary>
    public enum AssemblyLoadTypes : short
    {
        /// <summary>
        /// The assembly id is the path of a DLL file.
        /// </summary>
        DLL = 0,
    }
}
