/*
 * Describes what happens when a case completes: a process identity for the completion event map
 * and an action code. The action code travels as a short and is cast to the core enumeration on
 * conversion. The constructor creates an empty ProcessIdentity so CompletionEventMap starts
 * non-null. ConvertFromCoreModel recreates one if it was set to null, then fills it in place when
 * the core side has a map. Both setters raise PropertyChanged after storing the value.
 */
using System;
using System.Xml.Schema;
using System.Runtime.Serialization;

#region Agility using
using Agility.Sdk.Model;
#endregion Agility using

using Agility.Sdk.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using System.ComponentModel;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Defines the case completion settings
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseCompletion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.CaseCompletion>
    {
        	/// <summary>
        	/// Stays null until a listener subscribes; both setters raise it with their property
        	/// name.
        	/// </summary>
        	public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the CaseCompletion class.
        /// </summary>
        public CaseCompletion()
        {
            // Goes through the setter, which raises PropertyChanged, but no listener can be
            // attached during construction. The data contract serializer does not run
            // constructors, so a deserialized instance with the member omitted has a null map.
            this.CompletionEventMap = new ProcessIdentity();
        }

        /// <summary>
        /// CompletionEventMap
        /// </summary>
        private ProcessIdentity completionEventMap;

        /// <summary>
        /// Gets or sets CompletionEventMap
        /// </summary>
        [DataMember(
            Name="CompletionEventMap",
            Order = 1,
            IsRequired = false)]
        public ProcessIdentity CompletionEventMap
        {
            get
            {
                return this.completionEventMap;
            }

            set
            {
                this.completionEventMap = value;
                this.OnPropertyChanged("CompletionEventMap");
            }
        }

        /// <summary>
        /// CompleteAction
        /// </summary>
        private short completeAction;

        /// <summary>
        /// Gets or sets CompleteAction
        /// </summary>
        [DataMember(
            Name="CompleteAction",
            Order = 2,
            IsRequired = false)]
        public short CompleteAction
        {
            get
            {
                return this.completeAction;
            }

            set
            {
                this.completeAction = value;
                this.OnPropertyChanged("CompleteAction");
            }
        }
    
            
        /// <summary>
        /// The extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts CaseCompletion to a Core Model CaseCompletion object.
        /// </summary>
        /// <returns>Returns a Core Model CaseCompletion object.</returns>
        public DalsaTix.Core.Model.Processes.CaseCompletion ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.CaseCompletion coreCaseCompletion = new DalsaTix.Core.Model.Processes.CaseCompletion();
            // Guards against a null map, which arises if a caller assigns null or a serialized
            // message omits the member. In that case the core object's map is left unassigned.
            if (this.CompletionEventMap != null) {
                coreCaseCompletion.CompletionEventMap = this.CompletionEventMap.ConvertToCoreModel();
            }      
              
           // The explicit cast keeps the number as is; a short with no matching enumeration member
           // passes through unchecked.
           coreCaseCompletion.CompleteAction = (DalsaTix.Core.Model.Enumerations.CaseCompleteActionType)this.CompleteAction;           

            return coreCaseCompletion;
        }    
        
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.CaseCompletion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
                // Restores a map if it was set to null, so the in-place conversion below has a
                // target.
                if (this.CompletionEventMap == null) {
                    this.CompletionEventMap = new ProcessIdentity();
                }
                // With no core map, the existing map is kept rather than cleared, so values from
                // before the call remain.
                if (coreModelObject.CompletionEventMap != null) {
                    // Converts into the existing instance instead of replacing it, so no
                    // CompletionEventMap notification is raised here unless a new map was just
                    // created above.
                    this.CompletionEventMap.ConvertFromCoreModel(coreModelObject.CompletionEventMap);
                }
           
                // Only the numeric value crosses over; the CompleteAction setter then raises its
                // notification even if the code is unchanged.
                this.CompleteAction = (Int16)coreModelObject.CompleteAction;
           }
        /// <summary>
        /// Copies the delegate to a local so the null check and the call act on the same handler
        /// list.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
