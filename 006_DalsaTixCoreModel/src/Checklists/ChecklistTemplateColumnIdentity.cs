/*
 * Data contract identity of a template column, with an integer id and a name; the XML conversion
 * sets only the name, so imported columns keep id 0.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistTemplateColumnIdentity
    {
        private int id;
        private string name;

        [DataMember]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
