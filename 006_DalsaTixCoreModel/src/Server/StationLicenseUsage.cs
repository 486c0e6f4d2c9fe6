/*
 * Serializable record carrying one figure: the highest number of users logged on at the same time.
 */
namespace DalsaTix.Core.Model.Server
{
  #region Using Directive

  using System.Runtime.Serialization;
  using DalsaTix.Common;

  #endregion

  [DataContract]
  public class StationLicenseUsage
  {
    #region public properties

    [DataMember]
    public long MaxConcurrentLoggedOnUsers { get; set; }

    #endregion
  }
}
