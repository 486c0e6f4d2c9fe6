/*
 * Holds the serializable settings for adding a document to the content server and turns them into
 * the PerceptiveDocument model. GetPerceptiveDocument places the document by folder id or by
 * drawer name, fills the five keys from DocumentProperties through GetKey, and converts each
 * custom property that has a value through CustomPropertyInstance.ConvertFrom. That method does
 * not read the source, version control, capture profile or overwrite settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class AddDocumentInput
    {
        [DataMember]
        public short DocumentSourceLocation { get; set; }

        [DataMember]
        public SourceDocument SourceDocument { get; set; }

        [DataMember]
        public short DestinationLocation { get; set; }

        [DataMember]
        public string DrawerName { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string DocumentType { get; set; }

        [DataMember]
        public IntegrationDataCollection DocumentProperties { get; set; }

        [DataMember]
        public IntegrationDataCollection CustomProperties { get; set; }

        [DataMember]
        public short VersionControl { get; set; }

        [DataMember]
        public string CaptureProfileId { get; set; }

        [DataMember]
        public bool Overwrite { get; set; }

        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// The document to send to Perceptive Content: its name, its destination (a drawer by
        /// name, or a folder by id), the five keys (document properties "Field1" to "Field5")
        /// and document type, and the custom properties that have a value.
        /// </summary>
        public PerceptiveDocument GetPerceptiveDocument()
        {
            // Info, Keys and Properties are created first, so the result never has them null, even
            // when both property collections are null.
            PerceptiveDocument document = new PerceptiveDocument();
            document.Info = new DocumentInfo { Name = this.DocumentName, Keys = new DocumentKeys() };
            document.Properties = new List<CustomPropertyInstance>();

            // Any DestinationLocation other than Folder takes the drawer branch, and the field
            // that is not chosen stays null.
            if (this.DestinationLocation == (short)PerceptiveDocumentLocation.Folder)
            {
                document.Info.LocationId = this.FolderId;
            }
            else
            {
                document.Info.Keys.Drawer = this.DrawerName;
            }

            // Keys are matched by exact, case-sensitive runtime name, so an entry named "field1"
            // does not fill Field1.
            document.Info.Keys.Field1 = GetKey("Field1");
            document.Info.Keys.Field2 = GetKey("Field2");
            document.Info.Keys.Field3 = GetKey("Field3");
            document.Info.Keys.Field4 = GetKey("Field4");
            document.Info.Keys.Field5 = GetKey("Field5");
            document.Info.Keys.DocumentType = this.DocumentType;

            if (this.CustomProperties != null)
            {
                foreach (IntegrationData item in this.CustomProperties)
                {
                    // Properties with a null Value are skipped, while an empty string still
                    // becomes a property.
                    if (item.Value != null)
                    {
                        document.Properties.Add(new CustomPropertyInstance().ConvertFrom(item));
                    }
                }
            }

            return document;
        }

        private string GetKey(string runtimeName)
        {
            // When runtime names repeat, the first entry wins; a null DocumentProperties gives
            // null for every key.
            IntegrationData data = this.DocumentProperties == null ? null : this.DocumentProperties.FirstOrDefault(x => x.RuntimeName == runtimeName);
            // A match with a null Value gives an empty string, because Convert.ToString maps null
            // to empty, while no match gives null; a value of 42 gives "42".
            return data != null ? Convert.ToString(data.Value, CultureInfo.InvariantCulture) : null;
        }
    }
}
