/*
 * Describes one server settings section together with who last changed it and when. Section,
 * LastModifiedByUser and LastModifiedTime are data members; AutomaticallyPopulate is not, so it is
 * never serialized and only callers or the serialization callbacks change it. Data contract
 * deserialization does not run the constructor, so OnDeserializing calls Initialize to restore
 * defaults, and that also sets AutomaticallyPopulate to true. A received copy therefore reads
 * true, a newly constructed one false, and serializing an object clears the flag on it.
 */
using System;
using System.Runtime.Serialization;

using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class ServerSettingsSectionIdentity
    {
		private DalsaTix.Core.Model.Enumerations.ServerSettingsSection section;
		
		/// <summary>
		/// The constructor leaves this false; only Initialize sets it true.
		/// </summary>
		private bool automaticallyPopulate;
		
		
		private System.DateTime lastModifiedTime = System.DateTime.Now;
        
		private string lastModifiedByUser = string.Empty;
        
        public ServerSettingsSectionIdentity()
        {
            this.LastModifiedTime = DateTime.Now;
            this.LastModifiedByUser = string.Empty;
			this.Section = ServerSettingsSection.All;
        }

#region methods

		[DataMember]
		public DalsaTix.Core.Model.Enumerations.ServerSettingsSection Section
        {
            get { return this.section; }
            set { this.section = value; }
        }

        
		
		[DataMember]
		public string LastModifiedByUser
        {
            get { return this.lastModifiedByUser; }
            set { this.lastModifiedByUser = value; }
        }

        
		
		[DataMember]
		public System.DateTime LastModifiedTime
        {
            get { return this.lastModifiedTime; }
            set { this.lastModifiedTime = value; }
        }

        
#endregion
		
        #region POCO attributes

		public bool AutomaticallyPopulate
        {
            get { return this.automaticallyPopulate; }
            set { this.automaticallyPopulate = value; }
        }

		
		


		
		/// <summary>
        /// Sets the default values.
        /// </summary>
        private void Initialize()
        {
            this.LastModifiedTime = DateTime.Now;
            this.LastModifiedByUser = string.Empty;
			this.Section = ServerSettingsSection.All;
            this.automaticallyPopulate = true;
        }

        /// <summary>
        /// OnSerializing method. This will be called before the serialization process...
        /// </summary>
        /// <param name="context"></param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs before writing and changes the live object being sent.
            this.automaticallyPopulate = false;
        }

        /// <summary>
        /// OnDeserializing method. This will be called before the deserialization process...
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Defaults set here stay only for data members absent from the incoming message;
            // members that are present overwrite them afterwards.
            this.Initialize();
        }

        #endregion
    }
}
