/*
 * A form action with no data of its own that always reports itself as a server-side event;
 * Initialize runs from the constructor and again before deserialization, which bypasses
 * constructors.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [DataContract]
  public class DotNetAction : FormAction {
    public DotNetAction() {
      Initialize();
    }

    public override bool IsServerSideEvent() {
      return true;
    }

    #region Private Methods

    private void Initialize() {
    }

    #endregion Private Methods

    #region De-serialization

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context) {
      Initialize();
    }

    #endregion De-serialization
  }
}
