/*
 * Tests that the thin client service refuses to change objects that belong to another user. SignIn
 * puts a session for a generated identity into the static DordalixSession.CurrentSession. Each
 * test clears that session in finally, so the identity cannot leak into other tests.
 */
using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Implementation.ThinClient;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class ThinClientServiceTests
    {
        private static void SignIn(string identity, params string[] permissions)
        {
            // The identity is used for all three name arguments; the other context arguments are
            // null.
            DordalixSession.CurrentSession = new DordalixSession(identity, identity, identity, null, null, null, null, DordalixSession.ModuleName.ThinClient)
            {
                Permissions = new List<string>(permissions)
            };
        }

        [Fact]
        public void AUserCannotRenameAnotherUsersPersonalShortcut()
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            // The Namespace "ann-<guid>" marks the owner of the shortcut, and the signed-in user
            // is a different, newly generated identity.
            var shortcut = dao.Insert(new Shortcut { Name = "ann's invoices", Namespace = "ann-" + Guid.NewGuid() });
            SignIn("bob-" + Guid.NewGuid());
            try
            {
                var response = new ThinClientService().UpdatePersonalShortcut(null, new AdminShortcutUpdateRequest { AdminObject = new AdminShortcut { ID = shortcut.GlobalID, Name = "bob's now" } });

                // Error code 1 reports the refusal, and the stored name is unchanged.
                Assert.Equal(1, response.ErrorCode);
                Assert.Equal("ann's invoices", dao.Get(shortcut.GlobalID).Name);
            }
            finally
            {
                DordalixSession.CurrentSession = null;
            }
        }

        [Fact]
        public void AUserWhoMayDeleteDocumentsCannotDeleteAnotherUsersTransaction()
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = dao.CreateNewModelObject();
            transaction.UniqueID = Guid.NewGuid().ToString();
            // The transaction is associated with another user only.
            transaction.AssociatedUsers = new List<string> { "ann-" + Guid.NewGuid() };
            dao.Insert(transaction);
            // The signed-in user holds DeleteDocument, so the refusal must come from ownership and
            // not from a missing permission.
            SignIn("bob-" + Guid.NewGuid(), "DeleteDocument");
            try
            {
                new ThinClientService().DeleteSelectedTransactions(null, new List<string> { transaction.UniqueID });

                // The transaction is still stored after the delete call.
                Assert.NotNull(dao.GetTransactionByUniqueID(transaction.UniqueID));
            }
            finally
            {
                DordalixSession.CurrentSession = null;
            }
        }
    }
}
