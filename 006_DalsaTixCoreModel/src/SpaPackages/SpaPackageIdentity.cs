/*
 * Serializable package identity made of an id, a name and a numeric version, with a
 * culture-independent text form.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
  [DataContract]
  public class SpaPackageIdentity
  {
    [DataMember]
    public string Id { get; set; }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public double Version { get; set; }

    public override string ToString()
    {
      // Invariant culture keeps the decimal separator fixed, so Version 1.5 prints as 1.5 even
      // where the current culture would write 1,5.
      return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", Id, Name, Version);
    }

    public SpaPackageIdentity()
    {
      Initialize();
    }

    private void Initialize()
    {
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
