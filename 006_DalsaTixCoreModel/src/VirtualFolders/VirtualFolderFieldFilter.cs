/*
 * Groups field conditions under one short FilterOperator; the constructor starts with an empty
 * FieldFilterInfoCollection so conditions can be added without a null check.
 */
using System.Runtime.Serialization;
using System.ServiceModel;


namespace DalsaTix.Core.Model.VirtualFolders
{
    [DataContract]
    public class VirtualFolderFieldFilter
    {
        public VirtualFolderFieldFilter()
        {
            this.FilterInfoCollection = new FieldFilterInfoCollection();
        }

        [DataMember]
        public short FilterOperator { get; set; }

        [DataMember]
        public FieldFilterInfoCollection FilterInfoCollection { get; set; }
        
    }
}
