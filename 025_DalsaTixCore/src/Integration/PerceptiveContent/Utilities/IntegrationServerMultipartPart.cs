/*
 * Immutable holder for one named multipart section. Body is either a Stream sent as binary or an
 * object serialized to JSON, and FileName may be null.
 */
namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class IntegrationServerMultipartPart
  {
    #region CONSTRUCTORS
    public IntegrationServerMultipartPart(string partName, object body, string fileName = null)
    {
      this.PartName = partName;
      this.Body = body;
      this.FileName = fileName;

    }
    #endregion

    #region PROPERTIES
    public string PartName { get; private set; }

    public object Body { get; private set; }

    public string FileName { get; private set; }

    #endregion
  }
}
