namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
    /// <summary>
    /// Rectangle interface
    /// </summary>
    internal interface IRectangle
    {
        /// <summary>
        /// Left
        /// </summary>
        int Left { get; }

        /// <summary>
        /// Top
        /// </summary>
        int Top { get; }

        /// <summary>
        /// Width
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Height
        /// </summary>
        int Height { get; }
    }
}
