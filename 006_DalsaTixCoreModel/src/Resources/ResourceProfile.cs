/*
 * Defines the shapes used to exchange a resource's profile. ResourceProfile is a WCF message
 * contract whose picture stream is the message body and whose other values travel as headers.
 * ResourceProfile2 carries the same profile data plus a designer value, without the stream.
 * ResourceProfileSettings holds the recent-list option and can be used with both the XML and
 * data-contract serializers.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
    [MessageContract]
    public class ResourceProfile : IDisposable
    {
        public ResourceProfile()
        {
            Initialize();
        }

        [MessageHeader]
        public ResourceIdentity Identity { get; set; }

        [MessageHeader]
        public CategoryIdentity WorkingCategory { get; set; }

        /// <summary>
        /// The only body member. The instance owns this stream and closes it in Dispose.
        /// </summary>
        [MessageBodyMember]
        public Stream ProfilePicture
        {
            get;
            set;
        }

        [MessageHeader]
        public string SessionId { get; set; }

        [MessageHeader]
        public string DisplayName { get; set; }

        [MessageHeader]
        public string ProfilePictureName
        {
            get;
            set;
        }

        [MessageHeader]
        public bool UseRecentList { get; set; }

        [MessageHeader]
        public GITUserSettings GitUserSettings { get; set; }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nulls the property after closing it, so a second Dispose call skips the close. With
        /// disposing false nothing happens, because the class has no finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup
            if (disposing && ProfilePicture != null)
            {
                ProfilePicture.Close();
                this.ProfilePicture = null;
            }
        }

        private void Initialize()
        {
            Identity = new ResourceIdentity();
            WorkingCategory = new CategoryIdentity();
            // GitUserSettings starts as an empty object, so its header is never null after
            // construction.
            GitUserSettings = new GITUserSettings();
        }
    }

    [MessageContract]
    public class ResourceProfile2
    {
        public ResourceProfile2()
        {
            Initialize();
        }

        [DataMember]
        public ResourceIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity WorkingCategory { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ProfilePictureName
        {
            get;
            set;
        }

        [DataMember]
        public bool UseRecentList { get; set; }


        [DataMember]
        public short DefaultDesigner { get; set; }

        /// <summary>
        /// Only Identity and WorkingCategory get defaults. DefaultDesigner starts at 0 and the
        /// strings start null.
        /// </summary>
        private void Initialize()
        {
            Identity = new ResourceIdentity();
            WorkingCategory = new CategoryIdentity();
        }
    }

    /// <summary>
    /// Resource profile settings. 
    /// </summary>
    [XmlRoot(ElementName = "ResourceProfileSettings")]
    [DataContract]
    public class ResourceProfileSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceProfileSettings"/> class.
        /// </summary>
        public ResourceProfileSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Unqualified form writes the element without a namespace prefix when XmlSerializer is
        /// used.
        /// </summary>
        [XmlElement("UseRecentList", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember]
        public bool UseRecentList { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs the empty Initialize; the flag keeps its deserialized or default false value.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
