/*
 * Flattens a session into six properties from either of two sources, the core model Session or the
 * SDK Session2. Both paths copy the same fields and differ only in how the log-on state type is
 * read.
 */
using System;

using Agility.Common.Validation;
using Agility.Sdk.Model.Users;

namespace Agility.Sdk.Model.Rest.Users
{
    public class UserSession
    {
        public string SessionId { get; set; }
        public string ResourceId { get; set; }
        public string DisplayName { get; set; }
        public bool UsingExistingSession { get; set; }
        public Int16 LogOnStateType { get; set; }
        public bool ReserveLicenseUsed { get; set; }
        
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.Session coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SessionId = coreModelObject.SessionId;
            this.ResourceId = coreModelObject.ResourceId;
            this.DisplayName = coreModelObject.DisplayName;
            this.UsingExistingSession = coreModelObject.UsingExistingSession;
            this.ReserveLicenseUsed = coreModelObject.ReserveLicenseUsed;
            // The core log-on state type is cast to Int16; a null LogonState throws here after the
            // other five fields are already written.
            this.LogOnStateType = (Int16)coreModelObject.LogonState.LogonStateType;
        }

        public void ConvertToRestSdk(Session2 session)
        {
            ArgumentValidator.ValidateForNotNull("session", session);

            this.ReserveLicenseUsed = session.ReserveLicenseUsed;
            this.SessionId = session.SessionId;
            this.ResourceId = session.ResourceId;
            this.DisplayName = session.DisplayName;
            this.UsingExistingSession = session.UsingExistingSession;
            // The value is assigned without a cast here; as in the core path, a null LogonState
            // throws only after every other field has been set.
            this.LogOnStateType = session.LogonState.LogonStateType;
        }
    }
}
