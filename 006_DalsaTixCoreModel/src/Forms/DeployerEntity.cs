using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// This class represents the forms deployer
    /// </summary>
    [DataContract]
    public class DeployerEntity
    {
        /// <summary>
        /// Initializes a new instance of the DeployerEntity class.
        /// </summary>
        public DeployerEntity()
        {
            // Initialize sets nothing, so DeployerId starts at 0, AssemblyLoadType at 0 and all
            // strings at null.
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the DeployerId identifier for the DeployerEntity.
        /// </summary>
        [DataMember]
        public int DeployerId
        {
            // 0 when the payload omits it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Name for the DeployerEntity.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Format for the DeployerEntity.
        /// </summary>
        [DataMember]
        public string Format
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AssemblyId for the DeployerEntity.
        /// </summary>
        [DataMember]
        public string AssemblyId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AssemblyClassName for the DeployerEntity.
        /// </summary>
        [DataMember]
        public string AssemblyClassName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AssemblyLoadType for the DeployerEntity.
        /// </summary>
        [DataMember]
        public Int16 AssemblyLoadType
        {
            // Int16 holds only -32768 to 32767. SubFormType.AssemblyLoadType is a string, so
            // values must be converted when copied between the two.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
            //Default code to initialize the object
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer calls this instead of the constructor, before reading any
            // member.
            Initialize();
        }
    }
}
