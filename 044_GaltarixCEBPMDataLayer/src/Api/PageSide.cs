namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Indicates the side of the page.
    /// </summary>
    public enum PageSide
    {
        /// <summary>
        /// Indicates that the page is from the front side of a sheet.
        /// </summary>
        Front,
        /// <summary>
        /// Indicates that the page is from the back side of a sheet.
        /// </summary>
        Back,
        /// <summary>
        /// The same as <see cref="Front"/>.
        /// </summary>
        FrontSide = Front,
        /// <summary>
        /// The same as <see cref="Back"/>.
        /// </summary>
        BackSide = Back
    }
}
