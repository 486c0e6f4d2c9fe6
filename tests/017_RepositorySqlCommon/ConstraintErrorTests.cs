/*
 * Checks that a SQL Server duplicate-key error, raised while a security role is added, reaches the
 * caller as a FaultException carrying the unique-constraint error code. The constructor clears
 * dependency injection and registers a user repository whose ValidateSession answers a session for
 * the test's session id. Dispose clears the registrations again. SqlError builds the SqlException
 * through reflection on non-public members, and the RecordingDatabase throws it from its Changed
 * callback.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Microsoft.Data.SqlClient;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// 017's constraint checks read the error number of the SQL Server accessor they open.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ConstraintErrorTests : IDisposable
    {
        /// <summary>
        /// Passed to the service and answered by the registered ValidateSession, so AddSecurityRole
        /// runs under a session.
        /// </summary>
        private const string Session = "3B7E1F0A2C4D46E8A9B7C6D5E4F30275";

        public ConstraintErrorTests()
        {
            // Drops registrations left by earlier tests of the Repositories collection before this
            // test registers its own.
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
        }

        public void Dispose()
        {
            DependencyInjector.Uninitialize();
        }

        /// <summary>A SqlException as SQL Server raises it, with the given error number.</summary>
        private static SqlException SqlError(int number)
        {
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            // Uses the constructor with the fewest parameters. The first parameter gets the error
            // number, strings get the duplicate-key message, other value types their default, and
            // reference types null.
            var constructor = typeof(SqlError).GetConstructors(Any).OrderBy(c => c.GetParameters().Length).First();
            var error = constructor.Invoke(constructor.GetParameters().Select(p =>
                p.Position == 0 ? number
                : p.ParameterType == typeof(string) ? "Cannot insert duplicate key row"
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType)
                : null).ToArray());
            // The true argument lets Activator call the collection's non-public constructor.
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", Any).Invoke(errors, new[] { error });
            // Selects the CreateException overload that takes the error collection and a server
            // version string.
            var create = typeof(SqlException).GetMethods(Any).First(m => m.Name == "CreateException" && m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType == typeof(string));
            return (SqlException)create.Invoke(null, new object[] { errors, "16.0" });
        }

        [Fact]
        public void ARoleWhoseNameIsInUseIsRefusedAsNotUnique()
        {
            var role = new SecurityRole { Name = "Clerks" };
            role.Identity.Category.Id = "C0000000000000000000000000000001";

            // 2601 is SQL Server's error for a duplicate key in a unique index, so the save fails
            // as a duplicate role name would.
            using (new RecordingDatabase { Changed = command => { throw SqlError(2601); } })
            {
                var fault = Assert.ThrowsAny<FaultException>(() => new SecurityService().AddSecurityRole(Session, role));
                // The fault code's name carries the numeric ErrorCode as text, so it is parsed
                // before the comparison.
                Assert.Equal((int)ErrorCode.UniqueConstraintError, int.Parse(fault.Code.Name));
            }
        }
    }
}
