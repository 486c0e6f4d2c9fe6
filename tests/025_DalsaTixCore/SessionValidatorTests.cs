/*
 * Tests SessionValidator.Validate and ValidateForSystemSession against an IUserRepository whose
 * ValidateSession answers by session id. The user session is owned by R-ANN and the system session
 * by SystemResource. Any other id gets an empty Session, which the validator is expected to refuse
 * with InvalidSessionId.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Users;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class SessionValidatorTests
    {
        private const string UserSession = "0A1B2C3D4E5F60718293A4B5C6D7E8F9";
        private const string SystemSession = "F9E8D7C6B5A4938271605F4E3D2C1B0A";
        private const string SystemResource = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// xUnit builds a new instance for each test, so this registration is made before each one.
        /// </summary>
        public SessionValidatorTests()
        {
            Repositories.Register<IUserRepository>().On("ValidateSession", args =>
            {
                // The first argument is the SessionSummary the validator passes, and only its
                // SessionId picks the answer.
                switch (((SessionSummary)args[0]).SessionId)
                {
                    case UserSession:
                        return new Session { SessionId = UserSession, ResourceId = "R-ANN" };
                    case SystemSession:
                        return new Session { SessionId = SystemSession, ResourceId = SystemResource };
                    default:
                        return new Session();
                }
            });
        }

        [Fact]
        public void AKnownSessionGivesItsOwnerAndAnUnknownOneIsRefusedAsInvalid()
        {
            var known = UserSession;
            var unknown = "00000000000000000000000000000000";

            // Validate takes the id by ref; the test does not check whether the id changes.
            var owner = SessionValidator.Validate(ref known);
            var refused = Assert.Throws<UserException>(() => SessionValidator.Validate(ref unknown));

            Assert.Equal("R-ANN", owner.Id);
            Assert.Equal(ErrorCode.InvalidSessionId, refused.ErrorCode);
        }

        [Fact]
        public void OnlyASessionOwnedByTheSystemResourcePassesAsASystemSession()
        {
            var system = SessionValidator.ValidateForSystemSession(SystemSession);
            // A valid session owned by another resource is refused with the same code as an
            // unknown session.
            var refused = Assert.Throws<UserException>(() => SessionValidator.ValidateForSystemSession(UserSession));

            Assert.Equal(SystemResource, system.Id);
            Assert.Equal(ErrorCode.InvalidSessionId, refused.ErrorCode);
        }
    }
}
