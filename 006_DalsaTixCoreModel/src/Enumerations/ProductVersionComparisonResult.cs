namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    ///  the results of a comparison of a version string pair
    /// </summary>
    public enum ProductVersionComparisonResult
    {
        /// <summary>
        /// When the first version is lesser than the compared value (A 'compaerTo' B)
        /// </summary>
        Lesser = 0,

        /// <summary>
        /// When the first version is Equal to the compared value (A 'compaerTo' B)
        /// </summary>
        Equal = 1,

        /// <summary>
        /// When the first version is Greater than the compared value (A 'compaerTo' B)
        /// </summary>
        Greater = 2
    }
}
