namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// An alternative value found for a field.
    /// </summary>
    public interface IAlternative : ICellBaseData
    {
        /// <summary>Gets or sets the index of the page the alternative was found on.</summary>
        int PageIndex { get; set; }

        /// <summary>Gets or sets the confidence of the alternative.</summary>
        double Confidence { get; set; }
    }
}
