namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Marks the read-only information of a repository object that may carry extensions.
    /// </summary>
    public interface IExtendedDataInfo
    {
    }
}
