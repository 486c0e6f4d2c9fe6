/*
 * Extends the process activity summary with input and output variable collections, a category
 * identity and an MFPReady code, and maps them to and from the core summary. Both conversions call
 * the base conversion first and then handle only these extra members. The three reference-typed
 * properties raise PropertyChanged through a private helper when they are given a different value.
 * All three start as empty instances, so the conversions can fill them in place.
 */
namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;

    using CoreModel = DalsaTix.Core.Model.Activities;
    using CoreModelEnumerations = DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Extended version of ProcessActivitySummary containing Input and Output variables, CategoryIdentity and MFPReady properties.
    /// </summary>
    [DataContract(Name = "ProcessActivitySummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivitySummary2 : ProcessActivitySummary, ICoreModelConvertible<CoreModel.ProcessActivitySummary>
    {
        /// <summary>
        /// The field initializers create the instances before the constructor body runs, and the
        /// constructor then replaces them with new ones.
        /// </summary>
        private VariableCollection inputVariables = new VariableCollection();

        private VariableCollection outputVariables = new VariableCollection();

        private CategoryIdentity categoryIdentity = new CategoryIdentity();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessActivitySummary2"/> class.
        /// </summary>
        public ProcessActivitySummary2()
        {
            // These assignments go through the setters, and each new instance differs from the
            // field, so OnPropertyChanged runs; no handler can be attached yet, so no event is
            // raised.
            this.InputVariables = new VariableCollection();
            this.OutputVariables = new VariableCollection();
            this.CategoryIdentity = new CategoryIdentity();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets collection of input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 1, IsRequired = false)]
        public VariableCollection InputVariables
        {
            get
            {
                return this.inputVariables;
            }

            set
            {
                // Compared with !=, so assigning the current instance again raises nothing. Null
                // can be assigned, and the conversions then skip this collection.
                if (this.inputVariables != value)
                {
                    this.inputVariables = value;
                    this.OnPropertyChanged("InputVariables");
                }
            }
        }

        /// <summary>
        /// Gets or sets collection of output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 2, IsRequired = false)]
        public VariableCollection OutputVariables
        {
            get
            {
                return this.outputVariables;
            }

            set
            {
                if (this.outputVariables != value)
                {
                    this.outputVariables = value;
                    this.OnPropertyChanged("OutputVariables");
                }
            }
        }

        /// <summary>
        /// Gets or sets process category.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 3, IsRequired = false)]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                if (this.categoryIdentity != value)
                {
                    this.categoryIdentity = value;
                    this.OnPropertyChanged("CategoryIdentity");
                }
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is keyword here")]
        [DataMember(Name = "MFPReady", Order = 4, IsRequired = false)]
        public Int16 MFPReady { get; set; }

        /// <summary>
        /// Converts business object to core model.
        /// </summary>
        /// <returns>Core model.</returns>
        public new CoreModel.ProcessActivitySummary ConvertToCoreModel()
        {
            var coreModelObject = base.ConvertToCoreModel();
            // The base conversion runs first, so the core object already holds the inherited
            // fields. The variables are then written into the core object's existing
            // InputVariables collection rather than replacing that collection.
            if (this.InputVariables != null)
            {
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }

            if (this.OutputVariables != null)
            {
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }

            // When null, the core CategoryIdentity keeps whatever the base conversion left there.
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            // An integer-to-enum cast does no range check, so any Int16 code passes through.
            coreModelObject.MFPReady = (CoreModelEnumerations.MFPReady)this.MFPReady;

            return coreModelObject;
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public new void ConvertFromCoreModel(CoreModel.ProcessActivitySummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);

            // Variables are converted only into a collection that already exists; if the property
            // is null, the core object's variables are not copied.
            if (this.InputVariables != null)
            {
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }

            if (this.OutputVariables != null)
            {
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }

            // A fresh CategoryIdentity replaces the current one each time the core object has a
            // category, which raises PropertyChanged. When the core category is null, the current
            // instance is kept unchanged.
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }

            this.MFPReady = (Int16)coreModelObject.MFPReady;
        }

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }
    }
}
