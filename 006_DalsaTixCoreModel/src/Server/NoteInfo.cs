namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents a Note
    /// </summary>
    [DataContract]
    public class NoteInfo
    {
        /// <summary>
        /// Backing fields
        /// </summary>
        private string noteText;
        private string typeId;

        /// <summary>
        /// Gets or sets the NoteText
        /// </summary>
        [DataMember]
        public string NoteText
        {
            get
            {
                return noteText;
            }

            set
            {
                noteText = value;
            }
        }

        /// <summary>
        /// Gets or sets the TypeId
        /// </summary>
        [DataMember]
        public string TypeId
        {
            get
            {
                return typeId;
            }

            set
            {
                typeId = value;
            }
        }
        #region Public member function

        /// <summary>
        /// Validates that TypeId is one of the known note type ids.
        /// </summary>
        /// <returns>true or false</returns>
        public bool ValidateNoteTypeId()
        {
           // TypeId must be one of these four fixed ids and match them exactly, case included.
           if(string.IsNullOrEmpty(this.TypeId) 
              || (this.TypeId != "9E298F8BC47F49B3BAD91B852862B4D6" 
                  && this.TypeId != "4DE75A7E7AB049B1BEDDF017D69FC1EB" 
                  && this.TypeId !="AB9842C19321454DB5D56EE94FDC1391"
                  && this.TypeId != "BFA2271830084C368E1DFB83418D464E")
             )
           {
               // Null, empty or any other id is rejected.
               return false;
           }
            return true;
        }
        #endregion

    }
}
