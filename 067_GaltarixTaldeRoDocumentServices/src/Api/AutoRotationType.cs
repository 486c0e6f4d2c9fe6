namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// How a page image is turned upright when it is rendered.
    /// </summary>
    public enum AutoRotationType
    {
        None = 0
    }
}
