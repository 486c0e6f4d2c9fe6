using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A group of fields masked for the current user in the listed document types: the hidden
    /// fields are not shown, the masked fields also have their image regions covered. A variant
    /// group comes from the fields an activity variant masks rather than from a field group.
    /// </summary>
    public class MaskFieldGroup
    {
        public MaskFieldGroup(string id, string name)
        {
            this.Id = id;
            this.Name = name;
            this.HiddenFieldIdentities = new List<FieldIdentity>();
            this.MaskedFieldIdentities = new List<FieldIdentity>();
            this.DocTypeIdentities = new List<DocTypeIdentity>();
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public List<FieldIdentity> HiddenFieldIdentities { get; set; }

        public List<FieldIdentity> MaskedFieldIdentities { get; set; }

        public IEnumerable<DocTypeIdentity> DocTypeIdentities { get; set; }

        public bool IsVariant { get; set; }
    }
}
