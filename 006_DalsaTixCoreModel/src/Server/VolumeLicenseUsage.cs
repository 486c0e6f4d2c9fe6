/*
 * Serializable record of three page counts, for imaging, transformation and indexing, each held as
 * a long.
 */
namespace DalsaTix.Core.Model.Server
{
  #region Using Directive

  using System.Runtime.Serialization;
  using DalsaTix.Common;

  #endregion

  [DataContract]
  public class VolumeLicenseUsage
  {
    #region public properties

    [DataMember]
    public long ImagingPageCount { get; set; }

    [DataMember]
    public long TransformationPageCount { get; set; }

    [DataMember]
    public long IndexingPageCount { get; set; }

    #endregion
  }
}
