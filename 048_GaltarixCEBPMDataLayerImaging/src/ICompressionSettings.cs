namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Compression settings of an image format; <see cref="CompressionSettings"/> gives the defaults.
    /// </summary>
    public interface ICompressionSettings
    {
    }
}
