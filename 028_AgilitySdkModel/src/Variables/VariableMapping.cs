/*
 * Maps a source variable to a target variable, each held as a VariableSummary, with an optional
 * inline value. The whole mapping converts to and from the core VariableMapping by delegating to
 * each summary's own conversion. The Mapping property gives a single-value view of the target: it
 * returns the target's display name when the target has a named identity, and the target's Value
 * otherwise. The conversions and Mapping rely on the summaries created by the constructor still
 * being present.
 */
namespace Agility.Sdk.Model.Variables
{
    using System.ComponentModel;
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;

    [DataContract(Name = "VariableMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableMapping : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableMapping>
    {
        private VariableSummary sourceVariable;
        private VariableSummary targetVariable;
        

		/// <summary>
		/// Both summaries are created up front so that Mapping and ConvertFromCoreModel can write
		/// into them without null checks.
		/// </summary>
		public VariableMapping()
        {
            sourceVariable = new VariableSummary();
            targetVariable = new VariableSummary();
            InlineValue = null; 
        }

        /// <summary>
        /// Copies each summary through the VariableSummary copy constructor, so the new mapping
        /// does not share summary objects with the source. InlineValue is not copied and stays
        /// null, as set by this().
        /// </summary>
        public VariableMapping(VariableMapping varMapping)
            : this()
        {
            if (varMapping != null)
            {
                SourceVariable = new VariableSummary(varMapping.SourceVariable);
                TargetVariable = new VariableSummary(varMapping.TargetVariable);
            } 
        }

        [DataMember(Name = "SourceVariable", Order = 0, IsRequired = false)]
        public VariableSummary SourceVariable
        {
            get { return this.sourceVariable; }
            set { this.sourceVariable = value; OnPropertyChanged("SourceVariable");}
        }

        [DataMember(Name = "TargetVariable", Order = 1, IsRequired = false)]
        public VariableSummary TargetVariable
        {
            get { return this.targetVariable; }
            set { this.targetVariable = value; OnPropertyChanged("TargetVariable"); }
        }


        [DataMember(Name = "InlineValue", Order = 2, IsRequired = false)]
        public string InlineValue { get; set; }

        /// <summary>
        /// Not a data member, so it is never serialized; it only reads and writes TargetVariable.
        /// </summary>
        public object Mapping
        {
            get
            {
                if(TargetVariable.Identity != null && !string.IsNullOrEmpty(TargetVariable.Identity.Name))
                {
                    return TargetVariable.DisplayName;
                }
                else
                {
                    return TargetVariable.Value;
                }
            }
            set
            {
                // Example: with no identity, setting 42 creates an identity named "42" and sets
                // Value to 42, after which the getter returns the name "42". With an identity
                // whose name is empty, only Value becomes 42, and the getter returns 42. A null
                // value changes nothing in either branch.
                if(TargetVariable.Identity != null && !string.IsNullOrEmpty(TargetVariable.Identity.Name))
                {
                    if(value != null)
                    {
                        TargetVariable.Identity.Name = value.ToString();
                        TargetVariable.Value = value;
                    }
                }
                else
                {
                    if(value != null)
                    {
                        if(TargetVariable.Identity == null)
                        {
                            TargetVariable.Identity = new VariableIdentity2();
                            TargetVariable.Identity.Name = value.ToString();                            
                        }
                        TargetVariable.Value = value;
                    }
                }
            }

        }
        
        public ExtensionDataObject ExtensionData { get; set; } // Place holder for future properties

        #region "Methods"

        public DalsaTix.Core.Model.Variables.VariableMapping ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Variables.VariableMapping cm = new DalsaTix.Core.Model.Variables.VariableMapping();

            // The source is converted unconditionally. The target is converted only when present;
            // otherwise the core object's TargetVariable is left as its constructor set it.
            cm.SourceVariable = this.SourceVariable.ConvertToCoreModel();
            if (this.TargetVariable != null)
            {
                cm.TargetVariable = this.TargetVariable.ConvertToCoreModel();
            }
            cm.InlineValue = this.InlineValue;
 
            return cm;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing summaries in place rather than replacing them, so
            // handlers subscribed to those summaries stay attached.
            this.SourceVariable.ConvertFromCoreModel(coreModelObject.SourceVariable);
            this.TargetVariable.ConvertFromCoreModel(coreModelObject.TargetVariable);
            this.InlineValue = coreModelObject.InlineValue;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
