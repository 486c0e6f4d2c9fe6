/*
 * Pairs a form identity with a redirect option. Both the constructor and the deserialization hook
 * set a new FormIdentity and the Origin option.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class RedirectOnLoadErrorSettings
  {
    public RedirectOnLoadErrorSettings()
    {
      Initialize();
    }

    [DataMember]
    public FormIdentity FormIdentity { get; set; }

    [DataMember]
    public UseRedirectOnLoadErrorForm RedirectOptions { get; set; }

    private void Initialize()
    {
      this.FormIdentity = new FormIdentity();
      this.RedirectOptions = UseRedirectOnLoadErrorForm.Origin;
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
