namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Defines available options for rotating an image when saving.
    /// </summary>
    public enum ImageRotation
    {
        /// <summary>
        /// Do not rotate.
        /// </summary>
        None = 0,

        /// <summary>
        /// Rotate at 90 degrees.
        /// </summary>
        Left90 = 90,

        /// <summary>
        /// Rotate at 180 degrees.
        /// </summary>
        Rotate180 = 180,

        /// <summary>
        /// Rotate at 270 degrees.
        /// </summary>
        Right90 = 270
    }
}
