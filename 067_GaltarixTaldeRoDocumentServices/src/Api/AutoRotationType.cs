namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// How a page image is turned upright when it is rendered.
    /// </summary>
    public enum AutoRotationType
    {
        None = 0,
        DoNotRotate = 1,
        Landscape = 2,
        Portrait = 3,
    }
}
