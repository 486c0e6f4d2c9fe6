/*
 * Serializable setting that maps an activity to a standard field or a named metadata field, with a
 * time series type. A single Initialize method sets the defaults both on construction and before
 * deserialization, so new and received objects start from the same values.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities {
  [DataContract]
  public class ActivityField {
    // default values
    private ActivityStandardField fieldType;
    private string metaDataFieldName = string.Empty;

    public ActivityField() {
      Initialize();
    }

    [DataMember]
    public ActivityStandardField FieldType {
      get {
        return fieldType;
      }
      set {
        fieldType = value;
      }
    }

    [DataMember]
    public string MetaDataFieldName {
      get {
        return metaDataFieldName;
      }
      set {
        metaDataFieldName = value;
      }
    }

    [DataMember]
    public TimeSeriesType TimeSeriesType { get; set; }

    private void Initialize() {
      fieldType = ActivityStandardField.ActivityFieldNotUsed;
      metaDataFieldName = string.Empty;
      TimeSeriesType = Enumerations.TimeSeriesType.DayOfWeek;
    }

    /// <summary>
    /// DataContractSerializer does not run constructors or field initializers, so this hook calls
    /// Initialize first; members missing from the incoming data then stay ActivityFieldNotUsed, an
    /// empty name and DayOfWeek instead of zero or null.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context) {
      Initialize();
    }
  }
}
