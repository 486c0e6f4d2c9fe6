/*
 * Builds a new basic form for a tablet or screen viewer from the BuildFormData given at
 * construction, saves it, and reports save faults as entries in the returned result collection.
 * GenerateForm calls CreateMFPForm, which validates the session, takes the category from the input
 * or else from the resource service's working category, and assembles a primary form holding a
 * tablet form built from the same identity. A successful save returns an empty collection. The
 * parameterless constructor leaves buildFormData null, so GenerateForm needs the constructor that
 * takes form data.
 */
using System;
using System.Linq;
using System.ServiceModel;

using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Enumerations;


using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Users;

namespace DalsaTix.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", 
        Justification = "This is valid term")]
    public class MFPSimpleFormBuilder : MFPFormBuilder
    {
        /// <summary>
        /// Set only by the data-taking constructor; GenerateForm reads it for the form content and
        /// for the BuildAndRelease flag passed to SaveForm.
        /// </summary>
        private BuildFormData buildFormData;
        public MFPSimpleFormBuilder()
        {            
        }

        public MFPSimpleFormBuilder(BuildFormData formData)
        {
            buildFormData = formData;
        }

        /// <summary>
        /// Only a FaultException thrown by SaveForm is caught; anything thrown while building the
        /// form in CreateMFPForm propagates to the caller.
        /// </summary>
        public override BuildFormResultCollection GenerateForm(String sessionId)
        {
            BuildFormResultCollection buildFormResults = new BuildFormResultCollection();
            
            SimpleMFPForm mfpForm = CreateMFPForm(sessionId, buildFormData);
            // Set before saving so the stored form carries the flag.
            mfpForm.ShowMandatoryAsterisk = true;

            try
            {
                SaveForm(sessionId, buildFormData.BuildAndRelease, mfpForm);
            }
            catch (FaultException ex)
            {
                BuildFormResult result = new BuildFormResult();
                // A duplicate-item fault becomes a form-exists result entry; any other FaultException
                // becomes a result entry carrying the fault's own message.
                if (ex.Code != null && ex.Code.Name == ErrorCode.DuplicateItemNew.ToString("d"))
                {
                    // The new form's name is formatted into the localized already-exists message
                    // with the invariant culture.
                    result.ErrorMessage = String.Format(System.Globalization.CultureInfo.InvariantCulture, 
                        ErrorStrings.GetErrorString(ErrorCode.MFPAlreadyExists), mfpForm.FormIdentity.Name);
                    buildFormResults.Add(result);
                }
                else
                {
                    result.ErrorMessage = ex.Message;
                    buildFormResults.Add(result);
                }
            }

            return buildFormResults;
        }

        /// <summary>
        /// Create a MFP Form
        /// </summary>
        /// <param name="sessionId">session id</param>      
        /// <param name="formData">build form data</param>
        /// <returns>Generated Form</returns>
        private SimpleMFPForm CreateMFPForm(String sessionId, BuildFormData formData)
        {          
            ResourceIdentity identity = null; //record identity
            SimpleMFPForm mfpForm = new SimpleMFPForm(); //mfpform
            CategoryIdentity categoryIdentity = null;

            using (CoreServiceChannelFactory<IResourceService> cfResource = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                IResourceService clientResource = cfResource.CreateChannel();
                // validate session rights against resource rights  - need to know resource-id 
                // FCL always passes AclType.Write and PermissionType.CreateNew - for now ignore them 
                identity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // Obtain Category path from resource service, see above
                if (formData.CategoryIdentity == null) //not specified in the interface
                {
                    categoryIdentity = clientResource.GetWorkingCategory(sessionId, identity);
                }
                else
                {
                    categoryIdentity = formData.CategoryIdentity;
                }
            }

            FormIdentity formIdentity = new FormIdentity();
            // A fresh id is generated on every call, so two builds with the same name still get
            // different ids.
            formIdentity.Id = BinaryConverter.GenerateGuid();
            if (String.IsNullOrWhiteSpace(formData.FormIdentity.Name)) //if it's not specified in the input
            {
                // Empty and whitespace-only names both fall back to this default.
                formIdentity.Name = "New form";
            }
            else
            {
                formIdentity.Name = formData.FormIdentity.Name;
            }
            
            // The result of the as cast is dereferenced on the next lines, so CreateDefaultForm
            // must return a SimpleMFPForm here.
            mfpForm = CreateDefaultForm(formIdentity, FormType.Basic, FormTargetDevice.TabletOrScreenViewer) as SimpleMFPForm;
            mfpForm.FormIdentity.Version = 0;
            // categoryIdentity comes from either branch above and identity from session
            // validation, both resolved before the channel factory was disposed.
            mfpForm.CategoryId = categoryIdentity.Id;
            mfpForm.LastModifiedByUser = identity.Id;
            // For example, BuildAndRelease true gives Released and false gives Editing; the same
            // flag is also passed to SaveForm.
            mfpForm.Status = formData.BuildAndRelease?FormStatus.Released: FormStatus.Editing;

            //Write MFP Form       
            mfpForm.PrimaryForm = FormTargetDevice.TabletOrScreenViewer;    

            // Write Tablet Form
            mfpForm.TabletForm = (CreateDefaultForm(formIdentity, FormType.Basic, FormTargetDevice.TabletOrScreenViewer) as SimpleMFPForm);
            // The tablet form is built from the same formIdentity object, so it shares the primary
            // form's id and name.
            mfpForm.TabletForm.PrimaryForm = FormTargetDevice.TabletOrScreenViewer;
            // The integer ScanStatus variable, with an empty initial value, is added only to the
            // tablet form, not to the primary form.
            mfpForm.TabletForm.FormVariables.AddOrUpdateFormVariable(CreateFormVariable("ScanStatus", FormVariableType.Integer, string.Empty));

            // Runs after the tablet form and its variable are in place, and before its column is
            // added.
            UpdateSharedProps(mfpForm.TabletForm, mfpForm);
           
            this.AddColumn(mfpForm.TabletForm, FormTargetDevice.TabletOrScreenViewer);

            return mfpForm;

        }
    }
}
