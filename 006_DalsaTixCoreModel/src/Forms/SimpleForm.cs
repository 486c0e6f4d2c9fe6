using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Class SimpleForm
    /// Represents the SimpleForm type.
    /// </summary>
    [XmlInclude(typeof(MFPTakeActivityForm))] // Force MFPTakeActivityForm to be part of serializer list
    [KnownType(typeof(MFPTakeActivityForm))] // Force MFPTakeActivityForm to be part of DataContractSerializer list
    [DataContract(Name = "SimpleForm", Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class SimpleForm : Form
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleForm"/> class.
        /// </summary>
        public SimpleForm()
            : base(Enumerations.FormType.SimpleForm)
        {
            // The FormType is fixed as SimpleForm by the base constructor; CreateForm relies on
            // this for its fallback.
            this.Initialize();
        }

        #endregion constructors

        /// <summary>
        /// Initialize local variables
        /// </summary>
        private void Initialize()
        {
          
        }

        /// <summary>
        /// Deserialize object 
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this hook runs Initialize in their
            // place.
            this.Initialize();
        }

    }
}
