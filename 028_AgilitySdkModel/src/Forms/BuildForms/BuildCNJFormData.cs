/*
 * Carries a CNJ build form's process summaries on top of the shared build settings and converts
 * them to and from the core BuildCNJFormData. ConvertToCoreModel lets the base overload fill the
 * shared settings into a new core object and then appends each converted process.
 * ConvertFromCoreModel copies the shared settings first, and the processes only when the core
 * object is of the CNJ type.
 */
using System;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
   /// <summary>
   /// Class representation of the build cnj formdata.
   /// </summary>
   [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "This is OK")]
   [DataContract(Name = "BuildCNJFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class BuildCNJFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        #region Private Variables
        /// <summary>
        /// Backing store for Processes. It starts null because no constructor sets it, and
        /// ConvertFromCoreModel creates it when a CNJ core object arrives.
        /// </summary>
        private Processes.ProcessSummaryCollection processes;
        #endregion

        #region Public properties
        /// <summary>
        /// Get or set process summary collection
        /// </summary>
        [DataMember(Name = "Processes", Order = 1, IsRequired = false)]
        public Processes.ProcessSummaryCollection Processes
        {
            get
            {
                return this.processes;
            }
            set
            {
                this.processes = value;
                // Raises PropertyChanged through the base class on every assignment, even when the
                // same reference is assigned again.
                this.OnPropertyChanged("Processes");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert to core model object.
        /// </summary>
        /// <returns>core model build cnj form data</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {         

            DalsaTix.Core.Model.Forms.BuildForms.BuildCNJFormData cnjFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildCNJFormData();
            // The base overload writes the shared settings into the instance it is given and
            // returns that same instance, so the cast back to the CNJ type holds.
            cnjFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildCNJFormData)this.ConvertToCoreModel((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)cnjFormData);

            if (this.Processes != null)
            {
                foreach (var cnjProc in this.Processes.ConvertToCoreModel())
                {
                    // The core collection is made only when the first converted process arrives.
                    // With three processes it is created once and receives all three; an SDK
                    // collection with no items adds nothing.
                    if (cnjFormData.Processes == null)
                    {
                        cnjFormData.Processes = new DalsaTix.Core.Model.Processes.ProcessSummaryCollection();
                    }
                    cnjFormData.Processes.Add(cnjProc);
                }
            }

            return cnjFormData;
        }

        /// <summary>
        /// to convert from core model
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast yields null for other core build form types. The shared settings are
            // still copied, but the processes are then left untouched.
            DalsaTix.Core.Model.Forms.BuildForms.BuildCNJFormData coreFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildCNJFormData;

            base.ConvertFromCoreModel(coreModelObject);
            if (coreFormData != null)
            {
                if (this.Processes == null)
                {
                    this.Processes = new Processes.ProcessSummaryCollection();
                }
                this.Processes.ConvertFromCoreModel(coreFormData.Processes);
            }
        }
        #endregion 
    }//End Class
}//End Namespace
