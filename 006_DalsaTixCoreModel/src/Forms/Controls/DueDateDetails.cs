/*
 * Holds one end of a due-date range as a string, plus a flag, for data-contract serialization.
 * Initialize runs both on construction and before deserialization, so both paths share the same
 * defaults.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class DueDateDetails
    {
        private string dueDate;
        private bool isFormField;

        public DueDateDetails()
        {
            Initialize();
        }

        [DataMember]
        public string DueDate
        {

            get { return dueDate; }
            set { dueDate = value; }
        }

        [DataMember]
        public bool IsFormField
        {
            get { return isFormField; }
            set { isFormField = value; }
        }

        private void Initialize()
        {

        }
        /// <summary>
        /// DataContractSerializer builds objects without calling a constructor, so this hook runs
        /// the setup before any member is read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
