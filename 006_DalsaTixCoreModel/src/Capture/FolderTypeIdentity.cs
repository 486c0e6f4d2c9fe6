/*
 * Identifies a folder type by Id, Name and Version and compares identities on Id, Name or Version.
 * The Id getter fills in a missing Id lazily: while AutomaticallyPopulate is true, the Id is empty
 * and a Name is set, it asks the capture configuration service for the matching identity and keeps
 * any Id it returns. Serialization hooks stop that lookup from running while members are written
 * and restore defaults before members are read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
   /// <summary>
   /// Holds a Namespace to Manage the List of Metadata Fields.
   /// </summary>
   [DataContract]
   [System.Diagnostics.DebuggerDisplay("Name = {Name}, Version = {Version}, Id = {Id}")]
   public class FolderTypeIdentity
   {
      #region Fields
      /// <summary>
      /// Raw Id; code that reads this field instead of the Id property skips the automatic service
      /// lookup.
      /// </summary>
      private string id;
      private bool automaticallyPopulate = true;
      #endregion Fields

      #region Constructors
      public FolderTypeIdentity()
      {
         this.Initialize();
      }

      public FolderTypeIdentity(Galtarix.CEBPM.ThinClient.DocumentServices.FolderType folderType)
      {
         // The object cast makes this a reference null check that bypasses any overloaded ==
         // operator. A null argument leaves Id and Name null and Version 0, since Initialize is
         // not run in this constructor.
         if ((object)folderType != null)
         {
            this.Id = folderType.Id;
            this.Name = folderType.Name;
            this.Version = folderType.Version;
         }
      }
      #endregion Constructors

      #region Public Properties

      [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "ok")]
      [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FolderTypeIdentity", Justification = "ok")]
      [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
      [DataMember]
      public string Id
      {
         get
         {
            // Automatically query the current FolderTypeIdentity from the core services
            // when the Id is queried, but is not populated.  The channel factory is disposed
            // to prevent memory leaks.
            if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.Name))
            {
               DalsaTix.Common.Logging.Logger.LogMessage(@"FolderTypeIdentity.Id - get Id via automaticallyPopulate", DalsaTix.Common.Logging.LogCategory.Debug);

               using (CoreServiceChannelFactory<ICaptureConfigurationService> captureConfigurationServiceChannel = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
               {
                  FolderTypeIdentity identity = captureConfigurationServiceChannel.CreateChannel().GetFolderTypeIdentity(GlobalSettings.SystemSessionId, this);

                  if (identity.Id != null)
                  {
                     this.id = identity.Id;
                  }
               }
            }

            return this.id;
         }

         set
         {
            this.id = value;
         }
      }

      [DataMember]
      public bool AutomaticallyPopulate
      {
         get { return this.automaticallyPopulate; }
         set { this.automaticallyPopulate = value; }
      }

      /// <summary>
      /// Gets or sets the version.
      /// </summary>
      /// <value>The version.</value>
      [DataMember]
      public double Version { get; set; }

      /// <summary>
      /// Gets or sets the name.
      /// </summary>
      /// <value>The name.</value>
      [DataMember]
      public string Name { get; set; }
      #endregion Public Properties

      public override string ToString()
      {
         // Uses the id field rather than the Id property, so formatting never triggers a service
         // lookup.
         return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", this.id, this.Name, this.Version);
      }

      public bool EqualsById(FolderTypeIdentity identity)
      {
         // Case-insensitive match; false when this Id is null or empty or identity is null.
         // Reading Id on either object may start the automatic lookup.
         return !string.IsNullOrEmpty(this.Id) && identity != null && this.Id.Equals(identity.Id, StringComparison.OrdinalIgnoreCase);
      }

      public bool EqualsByName(FolderTypeIdentity identity)
      {
         return !string.IsNullOrEmpty(this.Name) && identity != null && this.Name.Equals(identity.Name, StringComparison.OrdinalIgnoreCase);
      }

      public bool EqualsByVersion(FolderTypeIdentity identity)
      {
         // Version 0 counts as unset, so two identities both at 0 never match; other values
         // compare exactly as doubles.
         return this.Version != 0 && identity != null && this.Version.Equals(identity.Version);
      }

      public bool EqualsByIdOrName(FolderTypeIdentity identity)
      {
         // Example: same Name but different Ids still returns true, because a Name match alone is
         // enough.
         return this.EqualsById(identity) || this.EqualsByName(identity);
      }

      #region Private Methods
      [OnSerializing]
      private void OnSerializing(StreamingContext context)
      {
         // Turning the flag off first means reading Id during serialization makes no service call
         // and AutomaticallyPopulate is written as false; the flag stays false on this instance
         // afterwards.
         this.automaticallyPopulate = false;
      }

      private void Initialize()
      {
         this.automaticallyPopulate = true;
         this.Id = string.Empty;
         this.Version = 0;
         this.Name = string.Empty;
      }

      [OnDeserializing]
      private void OnDeserializing(StreamingContext context)
      {
         // The data contract serializer creates instances without running constructors or field
         // initializers, so Initialize sets the defaults before the serialized members,
         // AutomaticallyPopulate included, overwrite them.
         this.Initialize();
      }
      #endregion Private Methods
   }
}
