using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// SubFormType
	/// </summary>
	[DataContract]
	public class SubFormType
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SubFormType()
		{
			// Initialize sets nothing, so all strings start null and FormType at 0.
			Initialize();
		}

        /// <summary>
        /// Sub Form type Id
        /// </summary>
		[DataMember]
		public string Id { get; set; }

        /// <summary>
        /// Sub form type name
        /// </summary>
		[DataMember]
		public string Name { get; set; }

        /// <summary>
        /// Sub form type description
        /// </summary>
		[DataMember]
		public string Description { get; set; }

        /// <summary>
        /// Sub form type Form path
        /// </summary>
		[DataMember]
		public string FormPath { get; set; }

        /// <summary>
        /// Sub form type type
        /// </summary>
		[DataMember]
		public int FormType { get; set; }

		/// <summary>
		/// Gets or sets the AssemblyLoadType for the sub form type.
		/// </summary>
		[DataMember]
		public string AssemblyLoadType
		{
			// A string here, unlike the Int16 DeployerEntity.AssemblyLoadType, so the two do not
			// share a contract type.
			get;
			set;
		}

		private void Initialize()
		{

		}
        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so any default added to Initialize is overwritten by
            // payload values.
            Initialize();
        }
	}
}
