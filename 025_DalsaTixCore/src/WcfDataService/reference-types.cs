/*
 * Declares the data types that the service client in the same namespace exchanges as XML in a
 * data-contract namespace: enums that have no named values, and partial classes that report
 * property changes through INotifyPropertyChanged. Each class follows one pattern: a
 * PropertyChanged event, plus a protected RaisePropertyChanged helper that reads the event into a
 * local, tests it for null and invokes it with this instance as sender. The XmlType attribute on
 * every type puts its XML name in that shared namespace. Because the classes are partial, other
 * declarations can add the members that call the helper.
 */
namespace DalsaTix.Core.WcfDataService {
    
    /// <summary>
    /// ETimeInterval declares no named values, so its only values are numbers cast to it, and a
    /// fresh field of this type holds 0; ToString on any value returns its digits, for example "3"
    /// for (ETimeInterval)3.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ETimeInterval {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DateTimeDuration : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside DateTimeDuration can only add or remove handlers, and
        /// only code inside the class can invoke the delegate.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for DateTimeDuration with this instance as sender; propertyName
        /// goes into the arguments unchecked, so a misspelt name reaches handlers exactly as given.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// ETypeKind is an int-based enum with no members, so Enum.IsDefined returns false for every
    /// value and code cannot switch on a named case.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ETypeKind {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentBase : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Stays null until the first handler is added to a DocumentBase instance, which is why the
        /// helper below tests it before calling.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected, because a derived class cannot invoke DocumentBase's field-like event
        /// directly and has to raise the notification through this helper.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Each handler keeps its target object reachable for as long as this ChartAppearance
        /// instance is, until the handler is removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Builds one PropertyChangedEventArgs per call, and every handler of ChartAppearance
        /// shares it, however many handlers there are.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SpecialQueryDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Adding the same handler twice makes it run twice per notification; removing it once
        /// drops only one of the two copies.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers run synchronously on the calling thread before this returns, so a slow
        /// SpecialQueryDefinition handler delays the code that raised the change.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RepositoryDocument : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The event is not a public field or property, so XmlSerializer writes nothing for it when
        /// a RepositoryDocument is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a handler throws, the handlers after it are skipped and the exception reaches whoever
        /// called RaisePropertyChanged on this RepositoryDocument.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MetricPreAggregation : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Implements INotifyPropertyChanged.PropertyChanged for MetricPreAggregation; binding code
        /// subscribes here to hear of changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A null or empty propertyName is passed on unchanged; listeners that follow the
        /// INotifyPropertyChanged convention read it as a change to every property of
        /// MetricPreAggregation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reads the event field once; if another thread removes the last handler after this
            // read, the call below still uses the delegate read here and cannot hit null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// XmlType puts ETransitionTimeData in the same data-contract namespace as the classes here;
    /// XmlSerializer writes enum values by member name, and this enum declares none.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ETransitionTimeData {
    }
    
    /// <summary>
    /// Serializable lets EFilterType values take part in runtime serialization; with no members, a
    /// field of this type holds 0 unless a cast sets another number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EFilterType {
    }
    
    /// <summary>
    /// ECombineChart declares no named values, so its default is 0 and any int can be cast to it
    /// without error.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ECombineChart {
    }
    
    /// <summary>
    /// ECalculationMethod is an empty enum; Enum.GetValues returns an empty array for it and
    /// Enum.IsDefined is false for any number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ECalculationMethod {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentStorageSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: outside DocumentStorageSettings, code can only subscribe or
        /// unsubscribe; raising happens only through the class's own code.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises the change notification for DocumentStorageSettings; the name passed in is not
        /// compared with any member, so callers must pass the exact property name listeners expect.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the local is null, and raising then does nothing instead of
            // throwing a NullReferenceException.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceOfTranslationTablewqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Stays null until a handler is attached to this
        /// DocumentReferenceOfTranslationTablewqKHTvmF instance; the helper's null test covers that
        /// case.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that classes derived from DocumentReferenceOfTranslationTablewqKHTvmF can
        /// raise the event, which C# does not let them invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run in the order they were added, and each receives this instance as
                // sender together with the shared arguments.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceOfRecordDocumentwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A subscriber stays reachable through this event for as long as the
        /// DocumentReferenceOfRecordDocumentwqKHTvmF instance lives, unless it removes its handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Creates the event arguments once per raise, so every handler of
        /// DocumentReferenceOfRecordDocumentwqKHTvmF sees the same PropertyChangedEventArgs object.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CalendarSchedule : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Duplicate subscriptions are kept: a handler added twice to CalendarSchedule runs twice
        /// for each change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Runs every CalendarSchedule handler on the calling thread before returning; nothing is
        /// queued or dispatched to another thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy keeps the delegate that was read here, even if handlers are added or
            // removed while the call is in progress.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AlertMessageField : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer handles public fields and properties only, so this event never appears in
        /// AlertMessageField's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// An exception thrown by one AlertMessageField handler stops the remaining handlers and
        /// propagates out of this method to its caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TooltipFormat : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Satisfies the INotifyPropertyChanged interface for TooltipFormat, so UI binding and
        /// other listeners can attach here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes propertyName as given; null or empty is conventionally taken to mean that all
        /// properties of TooltipFormat changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // When nobody has subscribed, the test fails and the call is skipped, so raising on a
            // fresh instance is harmless.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class Role : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Outside code can add or remove handlers on Role but cannot fire the event; only code
        /// inside the class invokes the delegate.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged with this Role as sender; the helper does not check that the
        /// named property exists.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Sends this instance as sender with new arguments to every handler, in the order they
            // subscribed.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RecordAlertMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The backing delegate is null until the first subscription to a RecordAlertMessage, so it
        /// must be tested before it is invoked.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: a subclass of RecordAlertMessage cannot invoke the inherited field-like event
        /// itself, so it calls this helper instead.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading into a local first means that a handler removed concurrently between the
            // test and the call cannot cause a null call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProjectDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// While subscribed, a handler's target object is kept alive by this ProjectDefinition
        /// instance, so long-lived instances can keep subscribers from being collected.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs is allocated per notification and shared by all
        /// ProjectDefinition handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class NodeOptimizationPlan : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler registered twice on NodeOptimizationPlan is called twice; unsubscribing once
        /// leaves the other copy in place.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers finish synchronously before this returns, so the code that changed a
        /// NodeOptimizationPlan value waits for all of them.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Skips the call when there are no handlers, which is the normal state for an instance
            // nobody is watching.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class NodeObjectPlan : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer ignores events, so serializing a NodeObjectPlan does not include its
        /// subscribers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If any NodeObjectPlan handler throws, later handlers do not run and the exception
        /// surfaces in the caller of this helper.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class Metric : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged member for Metric; listeners attach here to learn which property
        /// changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Forwards propertyName unchanged; an empty string or null is by convention treated as a
        /// change to every property of Metric.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes each handler in subscription order with this Metric as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LogSettingsInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event on LogSettingsInfo: subscribing and unsubscribing are open to callers,
        /// while raising stays inside the class.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises the change event for LogSettingsInfo; a wrong property name is not detected here
        /// and reaches handlers as written.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Taking the delegate into a local fixes the set of handlers for this raise, so
            // concurrent unsubscribing cannot null it mid-call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GeoDatabaseObject : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null while GeoDatabaseObject has no subscribers; the helper relies on that null to
        /// decide whether to call anything.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected helper: derived classes of GeoDatabaseObject raise the event through it
        /// because they cannot invoke the base event field.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // The null test makes raising with zero subscribers a no-op instead of an exception.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class Format : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers are held by a strong reference from this Format instance until they
        /// unsubscribe.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Constructs the arguments once and hands the same object to every Format handler in the
        /// invocation list.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FieldCondition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Two subscriptions of the same handler to FieldCondition produce two calls per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Runs the FieldCondition handlers inline on the current thread; the method returns only
        /// after the last one finishes.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in the order they were added, each given this instance and
                // the shared arguments.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EMailNotificationsSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// As an event rather than a public field or property, it is skipped by XmlSerializer when
        /// EMailNotificationsSettings is written.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing handler aborts the rest of the invocation list, and the exception reaches the
        /// caller of this EMailNotificationsSettings helper.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceBase : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The INotifyPropertyChanged event of DocumentReferenceBase; anything that binds to the
        /// object attaches here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Accepts any string, including null or empty, which by convention signals that all
        /// properties of DocumentReferenceBase may have changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event field, so a handler removed on another thread right after
            // this line cannot cause a null call below.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DistributionOptions : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside DistributionOptions can only use += and -= on this event; invoking it is
        /// reserved to the class.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Notifies DistributionOptions listeners of a property change; the name is not validated
        /// against the class's members.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No handlers means a null delegate, and then nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DashboardTheme : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The delegate field starts out null for every new DashboardTheme and becomes non-null on
        /// the first subscription.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of DashboardTheme can raise PropertyChanged, which they
        /// could not invoke directly as an inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in the order they subscribed, passing this DashboardTheme as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class Connection : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler attached here is kept alive by the Connection instance until it is removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Allocates the event arguments once per raise; all Connection handlers receive that one
        /// object.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local snapshot guards against the event field becoming null between the test and
            // the call when handlers are removed concurrently.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AuthenticationType : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribing the same handler twice to AuthenticationType makes it fire twice for each
        /// change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Synchronous: every AuthenticationType handler runs on the caller's thread before this
        /// method returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Zero subscribers leaves the snapshot null, so the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ZoomInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Not serialized by XmlSerializer, which writes only public fields and properties of
        /// ZoomInfo.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a ZoomInfo handler throws, the remaining handlers are skipped and the exception
        /// propagates to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ViewItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged.PropertyChanged for ViewItem; binding and other observers attach
        /// here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name through untouched; null or empty is conventionally read as "all
        /// properties of ViewItem changed".
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Each handler gets this ViewItem as sender, in subscription order.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ViewComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside ViewComponent subscribes and unsubscribes, and only the
        /// class itself fires it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for ViewComponent; a misspelt property name is passed to handlers
        /// without any check.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reads the event once, so a concurrent unsubscribe after this line does not affect
            // the call below.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class UsedInEventInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first handler attaches to UsedInEventInfo, hence the null test in the
        /// helper.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses of UsedInEventInfo cannot invoke the inherited event themselves
        /// and raise it through this method.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Without handlers this test is false and raising costs only the field read.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TimeSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The event's delegate holds each subscriber strongly, tying that subscriber's lifetime to
        /// the TimeSettings instance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per call, shared by every TimeSettings handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// TimeAggregationKind declares no named values; default(TimeAggregationKind) is 0 and ToString
    /// returns the number as digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum TimeAggregationKind {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TemplateEditorSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to TemplateEditorSettings is invoked twice per notification.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers for TemplateEditorSettings run inline; the setter or other caller waits until
        /// all of them return.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in the order they were added, with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TaskDSSchedule : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Events are not written by XmlSerializer, so TaskDSSchedule's XML carries no trace of its
        /// subscribers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If one TaskDSSchedule handler throws, those after it do not run and the exception
        /// reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TableGroupKey : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged event of TableGroupKey; subscribers are told the name of each
        /// changed property.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Forwards propertyName as is; null or empty by convention means every property of
        /// TableGroupKey changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Snapshot of the invocation list; handlers added or removed after this line do not
            // affect this raise.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SwimlaneConfiguration : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Outside code may only attach or detach handlers on SwimlaneConfiguration; firing is
        /// internal to the class.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises the change event for SwimlaneConfiguration with no check that the property name
        /// is real.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers, no call: the null test turns an unobserved change into a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StoredConstant : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The delegate is null on a new StoredConstant until something subscribes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of StoredConstant can fire PropertyChanged, which C# does
        /// not let them invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Runs the handlers in subscription order, each receiving this StoredConstant as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SpecialFunctionOperandBase : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers are referenced by this SpecialFunctionOperandBase instance and stay alive
        /// with it until they unsubscribe.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Builds the PropertyChangedEventArgs once, and every SpecialFunctionOperandBase handler
        /// gets the same object.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The single read into a local keeps a concurrent removal of the last handler from
            // turning the call into a null dereference.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SpecialAggregationFunctionOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to SpecialAggregationFunctionOperand runs twice for each
        /// change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Synchronous raise: SpecialAggregationFunctionOperand handlers run on the caller's
        /// thread, one after another.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Skips the call when no handler is attached.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SparkSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer skips events, so SparkSettings is written without its subscribers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing SparkSettings handler stops the rest of the list and passes its exception to
        /// the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SolidBackground : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Implements PropertyChanged for SolidBackground so that bound views can track its
        /// changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A null or empty name is allowed and by convention tells listeners that every property of
        /// SolidBackground changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls every handler in the order added, with this SolidBackground as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SimpleActionComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event of SimpleActionComponent: outside code can subscribe and unsubscribe
        /// but cannot raise it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged with this SimpleActionComponent as sender; propertyName is not
        /// checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy pins the handler list for this raise, so an unsubscribe on another
            // thread cannot null it before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SQLFunctionOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to a SQLFunctionOperand instance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: code in classes derived from SQLFunctionOperand raises the event through this
        /// helper because it cannot invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the test fails and nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// RepositoryElementType declares no named values; Enum.GetNames returns an empty array for it,
    /// and every value shows as a bare number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum RepositoryElementType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RegressionParameter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Each subscriber stays reachable from this RegressionParameter until its handler is
        /// removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Creates one PropertyChangedEventArgs per raise; all RegressionParameter handlers share
        /// it.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RecordRollUpMethod : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribing twice to RecordRollUpMethod with the same handler gets two calls per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Runs RecordRollUpMethod handlers synchronously; the caller resumes only after the last
        /// one returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class QueryOrderByField : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer ignores this event when writing QueryOrderByField, since it is not a
        /// public field or property.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a QueryOrderByField handler throws, the later handlers are not called and the
        /// exception propagates to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessStepTransition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The INotifyPropertyChanged event of ProcessStepTransition; observers attach here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty is passed through and, by convention, means that all properties of
        /// ProcessStepTransition changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reads the event field once so that the null test and the call use the same delegate.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessStep : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Only add and remove are open to code outside ProcessStep; raising stays inside the
        /// class.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Notifies listeners that a ProcessStep property changed; the name is passed on without
        /// validation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // An unobserved instance has a null delegate, and this test then skips the call.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessAgingRanges : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Starts out null on every new ProcessAgingRanges and becomes non-null on the first
        /// subscription.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of ProcessAgingRanges can raise PropertyChanged, which they
        /// cannot invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in the order they were added, passing this instance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ParsingManagerSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler attached to ParsingManagerSettings is kept alive by it until the handler is
        /// removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by every ParsingManagerSettings handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot means that a handler removed concurrently after this line cannot cause
            // a null call below.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ParsingEngineSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A duplicate subscription to ParsingEngineSettings makes the handler run once per copy.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// ParsingEngineSettings handlers run inline on the caller's thread before this method
        /// returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // The call is skipped when there are no subscribers.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class OlapReference : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Not part of OlapReference's XML, because XmlSerializer writes only public fields and
        /// properties.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing OlapReference handler ends the raise early, and its exception reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class OlapMeasure : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// OlapMeasure's INotifyPropertyChanged event; bound views subscribe here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name unchanged; null or empty conventionally tells listeners that every
        /// property of OlapMeasure changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Each handler receives this OlapMeasure as sender, in subscription order.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class NewVariableOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside NewVariableOperand can only attach and detach handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for NewVariableOperand; no check confirms that the named property
        /// exists.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event field, so the delegate used below cannot be nulled by a
            // concurrent unsubscribe.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MathExpression : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until MathExpression gets its first subscriber, which the helper's test handles.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: classes derived from MathExpression raise the event through this helper
        /// because they cannot invoke it directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, raising is a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MappingSourceLink : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds strong references to subscribers, so they live at least as long as this
        /// MappingSourceLink while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Builds the arguments once per call; every MappingSourceLink handler gets the same
        /// instance.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LayerFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to LayerFilter is invoked twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Runs LayerFilter handlers synchronously on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls handlers in the order they were added, with this LayerFilter as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// LastEventTime has no named values; any int can be cast to it, and Enum.IsDefined returns
    /// false for all of them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum LastEventTime {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LabelTimeFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer leaves this event out of LabelTimeFilter's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// An exception from one LabelTimeFilter handler skips the rest and reaches the caller of
        /// this method.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LabelFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The INotifyPropertyChanged event of LabelFilter, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed on and conventionally mean that every property of
        /// LabelFilter changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local holds the delegate read once, so concurrent handler removal cannot make
            // the call below hit null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class InsightObjectReferenceOfFormatVV0nBBdb : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside InsightObjectReferenceOfFormatVV0nBBdb may subscribe or unsubscribe only;
        /// raising is internal.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for InsightObjectReferenceOfFormatVV0nBBdb; the property name is
        /// taken on trust.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // When nothing has subscribed, the test fails and no call is made.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FunctionOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The delegate is null for a new FunctionOperand until a handler is added.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of FunctionOperand can raise the event they cannot invoke
        /// directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order with this FunctionOperand as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FtpDownloaderSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers stay reachable from FtpDownloaderSettings until they detach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by all FtpDownloaderSettings handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Taking a local snapshot keeps the null test and the call consistent when handlers
            // are removed on another thread.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FtpDownloaderServiceSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to FtpDownloaderServiceSettings fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// FtpDownloaderServiceSettings handlers run inline, so the caller waits for all of them.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FieldTransformation : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Events are not serialized by XmlSerializer, so FieldTransformation's XML does not
        /// include this one.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a FieldTransformation handler throws, later handlers are skipped and the exception
        /// goes to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class FieldOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// FieldOperand's INotifyPropertyChanged event for binding and other observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes propertyName through; null or empty conventionally signals that every property of
        /// FieldOperand changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run in the order added, each receiving this FieldOperand as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ExpressionFunctionOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside ExpressionFunctionOperand can attach and detach handlers
        /// but cannot fire it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for ExpressionFunctionOperand; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reads the event once so that a concurrent unsubscribe cannot null the delegate
            // before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// ElementState declares no named values; a field of this type defaults to 0 and shows as "0".
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ElementState {
    }
    
    /// <summary>
    /// EViewHolderContent is an int-based enum with no members; Enum.GetValues returns an empty
    /// array for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EViewHolderContent {
    }
    
    /// <summary>
    /// EValueType has no named values, so Enum.IsDefined is false for every number cast to it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EValueType {
    }
    
    /// <summary>
    /// XmlType puts EUpdateLifecycle in the shared data-contract namespace; XmlSerializer writes
    /// enum values by member name and this enum has none.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EUpdateLifecycle {
    }
    
    /// <summary>
    /// ETranslationTableKind declares no members; only cast numbers exist, and ToString returns
    /// them as digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ETranslationTableKind {
    }
    
    /// <summary>
    /// ETimeType is an empty enum whose default value is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ETimeType {
    }
    
    /// <summary>
    /// ESummaryType declares no named values, so Enum.GetNames returns an empty array for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ESummaryType {
    }
    
    /// <summary>
    /// ESingleSelectionMenuOrientation has no members; any int cast to it keeps its number, and
    /// Enum.IsDefined reports none as defined.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ESingleSelectionMenuOrientation {
    }
    
    /// <summary>
    /// EShowSummaryMode is an empty int-based enum; a new field of this type holds 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EShowSummaryMode {
    }
    
    /// <summary>
    /// EShowAllTimeIntervals declares no named values, so a switch over it can only use numeric
    /// casts.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EShowAllTimeIntervals {
    }
    
    /// <summary>
    /// EShowAllDimensionValues has no members; ToString gives the numeric value, for example "0"
    /// for the default.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EShowAllDimensionValues {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ESelection : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// ESelection is declared as a class, not an enum, so a field of this type can be null; its
        /// event starts out null as well.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses of ESelection raise PropertyChanged through this helper because
        /// they cannot invoke the inherited event directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// ERelationContentType declares no named values; its default is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ERelationContentType {
    }
    
    /// <summary>
    /// EPinLocationType is an empty enum; Enum.IsDefined returns false for every value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EPinLocationType {
    }
    
    /// <summary>
    /// EPasswordChangeFrequency has no members, so only numbers cast to it exist.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EPasswordChangeFrequency {
    }
    
    /// <summary>
    /// EOrderByDirection declares no named values; XmlSerializer, which writes enums by name, has
    /// no name to use for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EOrderByDirection {
    }
    
    /// <summary>
    /// EOperatorType is an int-based enum with no members; default(EOperatorType) is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EOperatorType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EMailSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds strong references to subscribers, keeping them alive as long as this EMailSettings
        /// instance while they stay attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise; all EMailSettings handlers get the same instance.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// ELegendDisplayMode declares no named values, and ToString returns any of its values as
    /// digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ELegendDisplayMode {
    }
    
    /// <summary>
    /// ELabelPanelPosition has no members; Enum.GetNames returns an empty array for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ELabelPanelPosition {
    }
    
    /// <summary>
    /// EJoinType is an empty enum, so a field of this type holds 0 until a cast assigns another
    /// number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EJoinType {
    }
    
    /// <summary>
    /// EInsightObjectVisibility declares no named values; Enum.IsDefined is false for every value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EInsightObjectVisibility {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EGridlines : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// EGridlines is a class, not an enum, so its values are references that can be null; a
        /// handler added twice here runs twice.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// EGridlines handlers run synchronously, one after another, on the caller's thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// EGridPosition has no named values; its default is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EGridPosition {
    }
    
    /// <summary>
    /// EExportFormat declares no members, so only numbers cast to it exist.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EExportFormat {
    }
    
    /// <summary>
    /// EExpireLifecycle is an empty int-based enum; ToString returns the number as digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EExpireLifecycle {
    }
    
    /// <summary>
    /// EEventType declares no named values; Enum.GetValues returns an empty array for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EEventType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EEditMode : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// EEditMode is declared as a class; XmlSerializer ignores this event when writing an
        /// EEditMode.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If an EEditMode handler throws, the remaining handlers are skipped and the exception
        /// reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// EDrillDownFillType has no members, and its default value is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EDrillDownFillType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EDefaultSelection : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// EDefaultSelection is a class whose INotifyPropertyChanged event lets observers follow
        /// its changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed on, conventionally meaning that every property of
        /// EDefaultSelection changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// EDefaultIntervalType declares no named values; Enum.IsDefined is false for all of them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EDefaultIntervalType {
    }
    
    /// <summary>
    /// EDateTimeFormatType is an empty enum; a new field of this type holds 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EDateTimeFormatType {
    }
    
    /// <summary>
    /// ECreateLifecycle has no members, so ToString shows any of its values as a bare number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ECreateLifecycle {
    }
    
    /// <summary>
    /// EComponentPosition declares no named values; only numbers cast to it exist.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EComponentPosition {
    }
    
    /// <summary>
    /// EColorType is an empty int-based enum whose default is 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EColorType {
    }
    
    /// <summary>
    /// ECellType has no named values; Enum.GetNames returns an empty array for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum ECellType {
    }
    
    /// <summary>
    /// EAlertStatus declares no members; Enum.IsDefined returns false for every number cast to it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EAlertStatus {
    }
    
    /// <summary>
    /// EAlertSeverityType has no named values; a field of this type defaults to 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EAlertSeverityType {
    }
    
    /// <summary>
    /// EActionType is an empty enum, so code can only produce its values through numeric casts.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EActionType {
    }
    
    /// <summary>
    /// EAbsentValuesFillType declares no named values; ToString returns its number, for example "0"
    /// for the default.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EAbsentValuesFillType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentVisibility : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside DocumentVisibility can only add or remove handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for DocumentVisibility with no check that the named property
        /// exists.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy keeps the delegate read once, so an unsubscribe on another thread
            // cannot null it before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceOfStandardMetricwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to a DocumentReferenceOfStandardMetricwqKHTvmF
        /// instance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: derived classes raise the event through this helper because they cannot
        /// invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceOfOlapDataSourceTablewqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A subscriber is kept reachable by DocumentReferenceOfOlapDataSourceTablewqKHTvmF until
        /// it detaches.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Creates the arguments once per raise and gives the same object to every handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DocumentReferenceOfDataSourcewqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Adding the same handler twice to DocumentReferenceOfDataSourcewqKHTvmF makes it run
        /// twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers run inline on the caller's thread, and this returns only after the last one
        /// finishes.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// DimensionPurpose declares no named values; its default is 0 and Enum.IsDefined is false for
    /// every value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum DimensionPurpose {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DimensionFilterValues : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer writes only public fields and properties, so this event is not part of
        /// DimensionFilterValues' XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing DimensionFilterValues handler stops the rest, and its exception propagates to
        /// the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DimensionFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// DimensionFilter's INotifyPropertyChanged event, where binding code attaches.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name through; null or empty conventionally means that all properties of
        /// DimensionFilter changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read keeps the null test and the call on the same delegate when handlers
            // change concurrently.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DimensionDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside DimensionDrillDown can subscribe and unsubscribe but cannot raise the
        /// event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for DimensionDrillDown; the property name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers attached, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DerivedMetricDimensionInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The delegate is null on a fresh DerivedMetricDimensionInfo until something subscribes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of DerivedMetricDimensionInfo can raise PropertyChanged,
        /// which they cannot invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Runs the handlers in the order they were added, each given this instance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DerivedField : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers attached to DerivedField are kept alive by it until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by every DerivedField handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// DefinitionType has no named values; only numbers cast to it exist, and ToString shows them
    /// as digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum DefinitionType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DateTimeInterval : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to DateTimeInterval is called twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// DateTimeInterval handlers run synchronously, so the caller waits until they all return.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading into a local first means that a concurrent removal of the last handler
            // cannot make the call below hit null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DateDiffBusinessFunctionOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Events are skipped by XmlSerializer, so DateDiffBusinessFunctionOperand's XML has no
        /// entry for this one.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If any handler throws, the later ones are skipped and the exception reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CustomQueryParameterOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged event of CustomQueryParameterOperand for observers and binding.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through and conventionally mean that every property of
        /// CustomQueryParameterOperand changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Each handler receives this instance as sender, in subscription order.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ConnectionInformation : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside ConnectionInformation may only attach and detach
        /// handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for ConnectionInformation; a wrong name reaches handlers
        /// unchanged.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means no call.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ConditionalOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first handler is added to ConditionalOperand.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses of ConditionalOperand raise the event through this helper because
        /// they cannot invoke the inherited event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot keeps an unsubscribe on another thread from nulling the delegate
            // between the test and the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ChartRange : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers stay reachable from ChartRange while they are attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Creates the arguments once; every ChartRange handler gets the same object.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CellPaintingItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A duplicate subscription to CellPaintingItem runs the handler once per copy.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// CellPaintingItem handlers run on the caller's thread before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in the order they were added, with this CellPaintingItem as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CaseStatement : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer does not write this event when CaseStatement is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing CaseStatement handler ends the raise early, and the exception reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CalendarOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// CalendarOperand's INotifyPropertyChanged event, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name on unchanged; null or empty conventionally means that every property of
        /// CalendarOperand changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Without handlers this test is false and the raise does nothing.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CalendarException : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside CalendarException can add and remove handlers but cannot raise the event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for CalendarException without checking the property name.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event into a local, so a concurrent unsubscribe cannot make the
            // later call fail on null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BaseComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until BaseComponent gets its first subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: classes derived from BaseComponent raise PropertyChanged through this helper
        /// because they cannot invoke the inherited event directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order, passing this BaseComponent as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ArrayOfKeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1KeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers attached here are kept alive by this instance until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by every handler of this type.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AnotherKPIOperand : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to AnotherKPIOperand runs twice for each change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// AnotherKPIOperand handlers run synchronously on the caller's thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// AggregationType declares no named values; its default is 0 and Enum.IsDefined is false for
    /// every value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum AggregationType {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AcceleratorQueryMap : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer writes only public fields and properties, so this event is left out of
        /// AcceleratorQueryMap's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// An exception from an AcceleratorQueryMap handler skips the remaining ones and reaches
        /// the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class YAxis : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// YAxis's INotifyPropertyChanged event, where binding code attaches.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through, conventionally meaning that all properties of YAxis
        /// changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reads the event field once, so the null test and the call use the same delegate even
            // if handlers change on another thread.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class XAxis : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside XAxis may only subscribe and unsubscribe.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for XAxis; the name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls each handler in the order added, with this XAxis as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ViewHolderAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null on a new ViewHolderAppearance until a handler is added.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of ViewHolderAppearance can raise the event they cannot
        /// invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ViewAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers are kept reachable by ViewAppearance while they stay attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Builds one PropertyChangedEventArgs per raise, shared by all ViewAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class UILineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribing the same handler twice to UILineAppearance makes it run twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// UILineAppearance handlers run inline before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local snapshot keeps a handler removal on another thread from turning the call
            // into a null dereference.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TreeMapAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The event is not written by XmlSerializer when TreeMapAppearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing TreeMapAppearance handler stops the rest, and the exception propagates to the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TrafficLightAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// TrafficLightAppearance's INotifyPropertyChanged event, for observers and binding.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes null or empty names through; by convention they mean that every property of
        /// TrafficLightAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run in subscription order, each receiving this TrafficLightAppearance
                // as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TimeWindowAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside TimeWindowAppearance can only attach and detach handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for TimeWindowAppearance; a misspelt name reaches handlers as
        /// given.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TimeDriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to TimeDriverAppearance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: derived classes raise the event through this helper because they cannot
        /// invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The delegate is read once, so the call below is not affected by handlers removed
            // concurrently.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TimeDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Attached handlers stay reachable from TimeDrillDown until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per call, shared by all TimeDrillDown handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class TextStyle : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to TextStyle is called twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// TextStyle handlers run synchronously on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in the order they subscribed, with this TextStyle as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StickAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer skips this event when writing StickAppearance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a StickAppearance handler throws, later handlers are skipped and the exception
        /// reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedSplineAreaAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// StackedSplineAreaAppearance's INotifyPropertyChanged event, where listeners attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed on, conventionally signalling that every property
        /// changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, raising is a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedSplineArea100Appearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside StackedSplineArea100Appearance can subscribe and unsubscribe but not raise
        /// the event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for StackedSplineArea100Appearance; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy fixes the handler list for this raise against concurrent removal.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedSplineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until StackedSplineAppearance gets its first handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses can raise PropertyChanged, which they cannot invoke as an
        /// inherited event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedLineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers are held by StackedLineAppearance until they detach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Creates the arguments once per raise; every StackedLineAppearance handler shares them.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A duplicate handler on StackedBarAppearance runs once per subscription.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// StackedBarAppearance handlers run inline, so the caller waits for them.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // The call is skipped when nobody has subscribed.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedBar100Appearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Not written by XmlSerializer when StackedBar100Appearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing handler aborts the remaining ones, and the exception reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event, so the null test and the call agree even under
            // concurrent unsubscribing.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedAreaAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged event of StackedAreaAppearance, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name through; null or empty conventionally means that all properties of
        /// StackedAreaAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Each handler receives this instance as sender, in the order added.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class StackedArea100Appearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Field-like event: code outside StackedArea100Appearance may only add and remove
        /// handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for StackedArea100Appearance without checking the name.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means no call.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SplineRangeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null on a new SplineRangeAppearance until a handler attaches.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: classes derived from SplineRangeAppearance raise the event through this
        /// helper.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading once into a local keeps a concurrent unsubscribe from nulling the delegate
            // before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SplineAreaAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers keep their targets reachable as long as this SplineAreaAppearance is, while
        /// attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per call, shared by every SplineAreaAppearance handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SplineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to SplineAppearance fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// SplineAppearance handlers run on the caller's thread before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order with this SplineAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SparkLineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer leaves this event out of SparkLineAppearance's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// An exception from a SparkLineAppearance handler skips the rest and propagates to the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SeriesDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// SeriesDrillDown's INotifyPropertyChanged event for binding and other observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through, conventionally meaning that every property of
        /// SeriesDrillDown changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, this test is false and nothing runs.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SearchPanelAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside SearchPanelAppearance can attach and detach handlers only.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for SearchPanelAppearance; the name is taken as given.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot guards the call below against the field becoming null through a
            // concurrent unsubscribe.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class SearchPanel : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until SearchPanel gets its first subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of SearchPanel can raise the event they cannot invoke
        /// directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in subscription order, passing this SearchPanel as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ScatterChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers remain reachable from ScatterChartAppearance while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Allocates one arguments object per raise, shared by all ScatterChartAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RoleUsers : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to RoleUsers is invoked twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// RoleUsers handlers run synchronously on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the raise does nothing.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ReportSubscriptionAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// This event is not included when XmlSerializer writes ReportSubscriptionAppearance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a handler throws, the rest are skipped and the exception reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // One read of the event field, so a concurrent unsubscribe cannot null the delegate
            // used below.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RegressionAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// RegressionAppearance's INotifyPropertyChanged event, where listeners attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes the name through; null or empty conventionally means that all properties of
        /// RegressionAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in the order they subscribed, with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RecordsDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside RecordsDrillDown can only add or remove handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for RecordsDrillDown; the property name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RecordTimeChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null on a new RecordTimeChartAppearance until something subscribes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses raise PropertyChanged through this helper because they cannot
        /// invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local keeps the delegate read once, so removal of handlers on another thread
            // cannot null it before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RecordFormAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Attached handlers are kept alive by RecordFormAppearance until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by every RecordFormAppearance handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RangeBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to RangeBarAppearance runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// RangeBarAppearance handlers run inline on the caller's thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in subscription order with this RangeBarAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RangeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer writes nothing for this event when RangeAppearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing RangeAppearance handler stops the rest, and the exception goes to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class RadialChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// RadialChartAppearance's INotifyPropertyChanged event, for bound views.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through and conventionally mean that every property of
        /// RadialChartAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event makes the null test and the call use the same delegate.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessMetricDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside ProcessMetricDefinition can subscribe and unsubscribe but not raise the
        /// event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for ProcessMetricDefinition; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls each handler in the order added, with this ProcessMetricDefinition as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessControlComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to ProcessControlComponent.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of ProcessControlComponent can raise the event, which they
        /// cannot invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers attached, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessControlAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers remain reachable from ProcessControlAppearance while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by all ProcessControlAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot fixes the handler list for this raise, so concurrent removal cannot
            // cause a null call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ProcessComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to ProcessComponent fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// ProcessComponent handlers run synchronously before this method returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in subscription order with this ProcessComponent as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class PieAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer ignores this event when PieAppearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a PieAppearance handler throws, later handlers are skipped and the exception reaches
        /// the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means no call.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class PeriodDriverComponent : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// PeriodDriverComponent's INotifyPropertyChanged event, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Passes null or empty names through; by convention they mean that every property of
        /// PeriodDriverComponent changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading once into a local means that a concurrent unsubscribe cannot null the
            // delegate before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class PeriodDriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside PeriodDriverAppearance may only attach and detach handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for PeriodDriverAppearance; the property name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in the order added, with this PeriodDriverAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ParetoAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until ParetoAppearance gets its first handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: derived classes raise the event through this helper because they cannot
        /// invoke the inherited event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, the raise does nothing.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ParameterDriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers keep their targets reachable from ParameterDriverAppearance until they are
        /// removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per call, shared by all ParameterDriverAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The single read protects the call below from a handler list emptied on another
            // thread.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class PaletteStyle : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to PaletteStyle runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// PaletteStyle handlers run inline on the caller's thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in subscription order with this PaletteStyle as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MetricSeries : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// This event is not part of MetricSeries' XML, because XmlSerializer writes only public
        /// fields and properties.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing MetricSeries handler skips the rest, and the exception propagates to the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MetricNameDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// MetricNameDrillDown's INotifyPropertyChanged event for observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed on and conventionally mean that every property of
        /// MetricNameDrillDown changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local snapshot keeps the delegate stable between the null test and the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MenuAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside MenuAppearance can attach and detach handlers but not fire the event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for MenuAppearance; a wrong name is passed to handlers unchanged.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run in the order they subscribed, with this MenuAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MarkerGridAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to MarkerGridAppearance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of MarkerGridAppearance can raise PropertyChanged, which
        /// they cannot invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, nothing runs.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MarkerDocument : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers stay reachable from MarkerDocument while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by every MarkerDocument handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading the event once keeps a concurrent unsubscribe from nulling it before the
            // call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MapPinAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to MapPinAppearance is invoked twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// MapPinAppearance handlers run synchronously, so the caller waits for all of them.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order, with this MapPinAppearance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class MapAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer skips this event when MapAppearance is written.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// An exception from a MapAppearance handler stops the remaining handlers and reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LogViewerAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// LogViewerAppearance's INotifyPropertyChanged event, where listeners attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through; by convention they mean that all properties of
        /// LogViewerAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // One read of the event field, so handlers removed concurrently cannot make the call
            // below hit null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LinearGaugeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside LinearGaugeAppearance can only subscribe and unsubscribe.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for LinearGaugeAppearance without validating the name.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls each handler in the order added, with this LinearGaugeAppearance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LineAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until LineAppearance gets a subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses of LineAppearance raise the event through this helper because they
        /// cannot invoke the inherited event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LanguageSelectionAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers are kept alive by LanguageSelectionAppearance until they detach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by all LanguageSelectionAppearance
        /// handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot keeps the null test and the call on the same delegate under concurrent
            // changes.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class LabelAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to LabelAppearance runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// LabelAppearance handlers run inline on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are invoked in subscription order with this LabelAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class InsightSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer does not write this event when InsightSettings is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If an InsightSettings handler throws, the later ones are skipped and the exception
        /// reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ImageAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// ImageAppearance's INotifyPropertyChanged event, for binding and other observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed through, conventionally meaning that every property of
        /// ImageAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading once into a local keeps concurrent unsubscribing from nulling the delegate
            // before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class HorizontalStackedBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside HorizontalStackedBarAppearance can only add or remove handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for HorizontalStackedBarAppearance; the name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class HorizontalStackedBar100Appearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until HorizontalStackedBar100Appearance gets its first handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses can raise PropertyChanged, which they cannot invoke
        /// directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, raising does nothing.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class HorizontalRangeBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers remain reachable from HorizontalRangeBarAppearance while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by every HorizontalRangeBarAppearance handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The single read guards the call below against a handler list emptied concurrently.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class HorizontalGroupBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to HorizontalGroupBarAppearance fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// HorizontalGroupBarAppearance handlers run synchronously before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in the order added, with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class HorizontalBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer leaves this event out of HorizontalBarAppearance's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing HorizontalBarAppearance handler skips the rest, and the exception reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GroupProcessAlertMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// GroupProcessAlertMessage's INotifyPropertyChanged event, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through and conventionally mean that every property of
        /// GroupProcessAlertMessage changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // One read into a local, so a concurrent unsubscribe cannot null the delegate before
            // it is called.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GroupBarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside GroupBarAppearance can attach and detach handlers but not fire the event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for GroupBarAppearance; a misspelt name reaches handlers as
        /// given.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls handlers in subscription order, with this GroupBarAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GroupAlertMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until the first subscription to GroupAlertMessage.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: derived classes raise the event through this helper because they cannot
        /// invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers attached, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GlobalFiltersAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Attached handlers stay reachable from GlobalFiltersAppearance until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by all GlobalFiltersAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local snapshot fixes the handler list for this raise against concurrent removal.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GlobalDriverGroup : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to GlobalDriverGroup runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// GlobalDriverGroup handlers run inline on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in subscription order with this GlobalDriverGroup as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class GaugeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer ignores this event when GaugeAppearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a GaugeAppearance handler throws, later handlers are skipped and the exception
        /// propagates to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes this a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EscalationAlertMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// EscalationAlertMessage's INotifyPropertyChanged event, where listeners attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through; by convention they mean that all properties of
        /// EscalationAlertMessage changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read keeps the null test and the call on the same delegate.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class EntityDriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside EntityDriverAppearance can only subscribe and unsubscribe.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for EntityDriverAppearance; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in the order added, with this EntityDriverAppearance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until DriverAppearance gets its first subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of DriverAppearance can raise the event they cannot invoke
        /// directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, nothing runs.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DoughnutAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers are held by DoughnutAppearance while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by all DoughnutAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading the event once keeps a concurrent unsubscribe from nulling it before the
            // call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DialGaugeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to DialGaugeAppearance runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// DialGaugeAppearance handlers run synchronously before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order with this DialGaugeAppearance as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DateTimeNamedFormat : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer writes nothing for this event when DateTimeNamedFormat is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing DateTimeNamedFormat handler skips the rest, and the exception reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DashboardSnapshot : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// DashboardSnapshot's INotifyPropertyChanged event, for bound views and other observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through, conventionally meaning that every property of
        /// DashboardSnapshot changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // One read into a local, so handlers removed concurrently cannot make the call below
            // hit null.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DashboardSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside DashboardSettings can attach and detach handlers only.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for DashboardSettings; the property name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls each handler in the order added, with this DashboardSettings as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfTranslationTablewqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until DBMappingSourceOfTranslationTablewqKHTvmF gets a handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses raise the event through this helper because they cannot invoke the
        /// inherited event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfRecordDocumentwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Attached handlers stay reachable from DBMappingSourceOfRecordDocumentwqKHTvmF until they
        /// are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by every handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot keeps concurrent unsubscribing from nulling the delegate between the
            // test and the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfProcessJ1_SardUY : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to DBMappingSourceOfProcessJ1_SardUY fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers run inline on the caller's thread before this returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are invoked in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfPreProcessedMetricwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer skips this event when DBMappingSourceOfPreProcessedMetricwqKHTvmF is
        /// written.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a handler throws, the remaining handlers are skipped and the exception reaches the
        /// caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfOnDemandMetricwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// INotifyPropertyChanged event of DBMappingSourceOfOnDemandMetricwqKHTvmF, where observers
        /// attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through and conventionally mean that every property changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read of the event, so the delegate used below cannot be nulled by a
            // concurrent unsubscribe.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfMetricPoolwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside DBMappingSourceOfMetricPoolwqKHTvmF can only add or remove handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for DBMappingSourceOfMetricPoolwqKHTvmF; the name is taken as
        /// given.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls handlers in subscription order with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingSourceOfDerivedMetricwqKHTvmF : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until DBMappingSourceOfDerivedMetricwqKHTvmF gets its first handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses can raise PropertyChanged, which they cannot invoke
        /// directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DBMappingDataSource : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers stay reachable from DBMappingDataSource while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by all DBMappingDataSource handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading once into a local keeps the null test and the call consistent under
            // concurrent unsubscribing.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CriticalAlertMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to CriticalAlertMessage runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// CriticalAlertMessage handlers run synchronously on the calling thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in the order added, with this CriticalAlertMessage as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class Condition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer does not write this event when Condition is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing Condition handler stops the rest, and the exception propagates to the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CombineChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// CombineChartAppearance's INotifyPropertyChanged event, where listeners attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names are passed on and by convention mean that every property of
        /// CombineChartAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // One read of the event field protects the call below from a handler list emptied on
            // another thread.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ChartWithRangeAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside ChartWithRangeAppearance can subscribe and unsubscribe but not raise the
        /// event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for ChartWithRangeAppearance; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in subscription order, with this instance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CategorizedChartAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until CategorizedChartAppearance gets a subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: derived classes raise the event through this helper because they cannot
        /// invoke the inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, raising does nothing.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class CandleStickAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers are kept alive by CandleStickAppearance until they detach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by all CandleStickAppearance handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local snapshot keeps the delegate stable between the null test and the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ButtonAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to ButtonAppearance is invoked twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// ButtonAppearance handlers run inline before this method returns.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls the handlers in subscription order with this ButtonAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BubbleAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer leaves this event out of BubbleAppearance's XML.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// If a BubbleAppearance handler throws, the later ones are skipped and the exception
        /// reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers means nothing runs.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BorderStyle : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// BorderStyle's INotifyPropertyChanged event for binding and observers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through; by convention they mean that all properties of
        /// BorderStyle changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // A single read into a local, so a concurrent unsubscribe cannot null the delegate
            // before the call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BookmarkDocument : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside BookmarkDocument may only attach and detach handlers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for BookmarkDocument; the property name is not checked.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes handlers in the order added, with this BookmarkDocument as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BaseStyle : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until BaseStyle gets its first handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so that subclasses of BaseStyle can raise PropertyChanged, which they cannot
        /// invoke directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, the call is skipped.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BaseMapAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers remain reachable from BaseMapAppearance while attached.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One arguments object per raise, shared by every BaseMapAppearance handler.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The snapshot fixes the handler list so that concurrent removal cannot cause a null
            // call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class BarAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler added twice to BarAppearance runs twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// BarAppearance handlers run synchronously on the caller's thread.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers are called in subscription order with this BarAppearance as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AreaAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// XmlSerializer skips this event when AreaAppearance is serialized.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A throwing AreaAppearance handler skips the rest, and the exception reaches the caller.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // No subscribers makes the raise a no-op.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AlertsGridAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// AlertsGridAppearance's INotifyPropertyChanged event, where observers attach.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Null or empty names pass through and conventionally mean that every property of
        /// AlertsGridAppearance changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading once keeps the null test and the call on the same delegate under concurrent
            // unsubscribing.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AlertOwnerServiceRecord : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Code outside AlertOwnerServiceRecord can add and remove handlers only.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises PropertyChanged for AlertOwnerServiceRecord; the name is not validated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Calls each handler in the order added, with this AlertOwnerServiceRecord as
                // sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AlertMessagesGridAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until AlertMessagesGridAppearance gets a subscriber.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected: subclasses raise the event through this helper because they cannot invoke the
        /// inherited field-like event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no handlers, nothing is called.
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class AggregationDriverAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Handlers stay reachable from AggregationDriverAppearance until they are removed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One PropertyChangedEventArgs per raise, shared by all AggregationDriverAppearance
        /// handlers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy keeps a concurrent unsubscribe from nulling the delegate before the
            // call.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class DateTimeFormat : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A handler subscribed twice to DateTimeFormat fires twice per change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// DateTimeFormat handlers run synchronously, so the caller waits until all of them return.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Invokes the handlers in subscription order with this DateTimeFormat as sender.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
