/*
 * A document-review capture form that, whether built with new or deserialized, starts with
 * ShouldTriggerOnLoad set to false. The parameterless constructor fixes the form type to
 * CaptureDocumentReviewForm, while the other passes any given type to the base. CreateEvents fills
 * FormEvents with three events, each with an empty action list.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class CaptureDocumentReviewActivityForm : CaptureActivityForm
  {
    public CaptureDocumentReviewActivityForm()
      : base(FormType.CaptureDocumentReviewForm)
    {
      Initialize();
    }

    public CaptureDocumentReviewActivityForm(FormType formType)
      : base(formType)
    {
      Initialize();
    }

    [DataMember]
    public TableRowAutoHeightType OverrideTableRowsAutoHeight { get; set; }

    /// <summary>
    /// A new collection replaces FormEvents, so any events and actions already attached are
    /// discarded on each call.
    /// </summary>
    public override void CreateEvents()
    {
      this.FormEvents = new FormEventCollection();

      var onDocumentReviewFormLoadedEvent = new FormEvent()
      {
        Actions = new FormActionSummaryCollection(),
        EventType = FormEventType.OnDocumentReviewFormLoaded
      };

      var beforeRenderFormEvent = new FormEvent()
      {
        Actions = new FormActionSummaryCollection(),
        EventType = FormEventType.BeforeRender
      };

      var afterRenderFormEvent = new FormEvent()
      {
        Actions = new FormActionSummaryCollection(),
        EventType = FormEventType.AfterRender
      };

      // Added in this order, so the collection holds OnDocumentReviewFormLoaded, then
      // BeforeRender, then AfterRender.
      this.FormEvents.Add(onDocumentReviewFormLoadedEvent);
      this.FormEvents.Add(beforeRenderFormEvent);
      this.FormEvents.Add(afterRenderFormEvent);
    }

    private void Initialize()
    {
      this.ShouldTriggerOnLoad = false;
    }

    /// <summary>
    /// DataContractSerializer skips constructors, so this reapplies the default before stored
    /// members are read.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
