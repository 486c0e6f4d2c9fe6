namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Paga rotation types
    /// </summary>
    public enum RotationType
    {
        /// <summary>
        /// Unknwon rotation
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// No rotation
        /// </summary>
        None = 0,
        /// <summary>
        /// Rotate left 90°
        /// </summary>
        Left90 = 90,
        /// <summary>
        /// Rotate 180°
        /// </summary>
        Rotate180 = 180,
        /// <summary>
        /// Rotate right 90°
        /// </summary>
        Right90 = 270,
        RotateNoRotate = None,
        Rotate90 = Left90,
        Rotate270 = Right90,
        NoRotation = None
    }
}
