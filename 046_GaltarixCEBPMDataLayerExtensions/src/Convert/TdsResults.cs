namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;

  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/Featuers/TDSResults'
  /// node from the CEBPM's XML schema.
  /// </summary>
  /// <seealso cref="ClsResults" />
  [FileScope(FileScope.XDocument)]
  internal class TdsResults : ClsResults
  {
    /// <summary>
    /// Everything except the element name is inherited from ClsResults.
    /// </summary>
    public const string ElementName = "TDSResults";

    public TdsResults(IClassificationResults results)
      : base(results)
    {
    }

    #region Overrides

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }
    #endregion
  }
}
