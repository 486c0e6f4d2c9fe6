#region Namespaces

using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Processes;
using System.ComponentModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Variables;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Contract Class for  JobWithDocumentsInitialization
    /// </summary>
    [DataContract(Name = "JobWithDocumentsInitialization2", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    public class JobWithDocumentsInitialization2 : JobInitialization, INotifyPropertyChanged, ICoreModelConvertible<ProcessWithDocumentsInitialization>
    {
        #region Constructors

        /// <summary>
        /// Documents stays null and both flags start false. ConvertToCoreModel checks Documents for
        /// null. JobInitialization members are written to the wire first, so these Orders rank only
        /// within this class.
        /// </summary>
        public JobWithDocumentsInitialization2()
        {
        }

        #endregion        

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps a subscriber removed on another thread, between
            // the check and the call, from causing a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Specifies the documents and all their stored pages that will be used to initiate the Job.
        /// </summary>
        [DataMember(Name = "Documents", IsRequired = false, Order = 1)]
        public RuntimeDocument2Collection Documents { get; set; }

        /// <summary>
        /// Add/Update the specified Documents or Create a new Job and associate the Document(s) with the specified Job.
        /// If set to true the Initiate Job operation will delete the previously stored document and its fields and pages 
        /// and store the new document with all its fields and pages; if set to false, then adding the duplicate document 
        /// to the folder job raises an exception.
        /// </summary>
        [DataMember(Name = "StoreFolderAndDocuments", IsRequired = false, Order = 2)]
        public bool StoreFolderAndDocuments { get; set; }

        /// <summary>
        /// If set to true, only the documents identified in the Documents collection or found within the stored Job will be returned; 
        /// no documents or fields will be included or added.  Otherwise (false), the managed job structure, including all the documents and fields will be returned.
        /// </summary>
        [DataMember(Name = "ReturnOnlySpecifiedDocuments", IsRequired = false, Order = 3)]
        public bool ReturnOnlySpecifiedDocuments { get; set; }

        #region public methods
        public ProcessWithDocumentsInitialization ConvertToCoreModel()
        {
            var jobWithDocumentsInitialization = new ProcessWithDocumentsInitialization();
            if (InputVariables != null)
            {
                foreach (DalsaTix.Core.Model.Variables.JobVariable inputVariable in InputVariables.ConvertToCoreModel())
                {
                    jobWithDocumentsInitialization.InputVariables.Add(inputVariable);
                }
            }
            jobWithDocumentsInitialization.StartDate = StartDate;
            // Both flags are copied whether or not any documents are given.
            jobWithDocumentsInitialization.StoreFolderAndDocuments = StoreFolderAndDocuments;
            // A null Documents leaves the core Documents collection as the new core object built
            // it.
            if (Documents != null)
            {
                foreach (var documentField in Documents.ConvertToCoreModel())
                {
                    jobWithDocumentsInitialization.Documents.Add(documentField);
                }
            }
            jobWithDocumentsInitialization.ReturnOnlySpecifiedDocuments = ReturnOnlySpecifiedDocuments;

            return jobWithDocumentsInitialization;
        }

        public void ConvertFromCoreModel(ProcessWithDocumentsInitialization coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            var coreModelObject2 = coreModelObject;

            // With no core documents (null or zero of them), Documents and both flags keep their
            // current values. Only a non-empty set replaces all three.
            if (coreModelObject != null && coreModelObject2.Documents != null && coreModelObject2.Documents.Count > 0)
            {
                // A fresh collection replaces any earlier one, so documents from a previous
                // conversion are not merged in.
                Documents = new RuntimeDocument2Collection();
                Documents.ConvertFromCoreModel(coreModelObject2.Documents);
                StoreFolderAndDocuments = coreModelObject.StoreFolderAndDocuments;
                ReturnOnlySpecifiedDocuments = coreModelObject.ReturnOnlySpecifiedDocuments;
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
