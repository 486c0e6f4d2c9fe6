/*
 * Holds a single criterion, an active flag, for filtering authentication providers; IsActive is
 * false unless it is set or supplied.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class AuthenticationProviderFilter
    {
        #region === [ Constructors/Destructors ] =========================================
        public AuthenticationProviderFilter()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public bool IsActive { get; set; }

        private void Initialize()
        {
            
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
    #endregion

}
