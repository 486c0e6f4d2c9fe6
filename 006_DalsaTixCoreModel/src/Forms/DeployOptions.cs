/*
 * Carries serializable deploy switches for a form; ApplyVersion copies Version onto the form's
 * capture reference version, but only when UseVersion is set and the form is a folder or document
 * form.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract(Namespace = DataContractNamespace.Platform.Type.Value)]
    public class DeployOptions
    {
        /// <summary>
        /// GenericForm, UseVersion and Version start as false, false and 0.0; TestForm,
        /// UseDesignerSession and isEmbeddedControlForm keep the bool default of false.
        /// </summary>
        public DeployOptions() 
        {
            this.GenericForm = false;
            this.UseVersion = false;
            this.Version = 0.0;
        }
        [DataMember]
        public bool GenericForm { get; set; }
        [DataMember]
        public bool UseVersion { get; set; }
        [DataMember]
        public double Version { get; set; }
        [DataMember]
        public bool TestForm { get; set; }
        [DataMember]
        public bool UseDesignerSession { get; set; }
        [DataMember]
        public bool isEmbeddedControlForm { get; set; }

        public void ApplyVersion(Form form)
        {
            // When UseVersion is false the form is left unchanged, whatever Version holds.
            if (false == this.UseVersion)
            {
                return;   //nothing to do
            }
            // Any other kind of form is skipped, even when UseVersion is true.
            if ((form is FolderForm) || (form is DocumentForm))
            {
                (form as CaptureForm).CaptureReferenceVersion = this.Version;
            }             
        }
    }
}
