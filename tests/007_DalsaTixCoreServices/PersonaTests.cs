/*
 * Saves, lists, reads and deletes a persona through PersonaService, with the user repository
 * stubbed so that the caller's session validates and is also the server's system session. Commands
 * on a table the store holds are answered from it and applied to it. The check after the database
 * is disposed shows that the delete reached the stored PERSONA rows.
 */
using System;
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Personas through 007's PersonaService for the system session, on 017's persona repository over the recording
    /// database, whose PERSONA rows the store keeps as SQL Server does.
    /// </summary>
    [Collection("Repositories")]
    public sealed class PersonaTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string DefaultPersonas = "201F370CA5164F76ADDD8EEEFF666AF7";
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("PERSONA");

        public PersonaTests()
        {
            DependencyInjector.Uninitialize();
            // Any session validates to this one, on the fixed resource id. Dispose clears the
            // registration through Uninitialize.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void APersonaSavedWithoutALandingPageIsListedReadAndDeleted()
        {
            // Commands on a table the store holds read from it and write to it. Any other read
            // returns an empty table, and any other write reports one changed row.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                var service = new PersonaService();
                // As an SDK client sends it: a name and a category, no landing page.
                service.AddPersona(Session, new Agility.Sdk.Model.Personas.Persona { Identity = new Agility.Sdk.Model.Personas.PersonaIdentity { Name = "Clerk" }, Category = new Agility.Sdk.Model.Categories.CategoryIdentity { Id = DefaultPersonas } }.ConvertToCoreModel());

                // Assert.Single fails unless the default category lists exactly one persona. Its
                // identity is the key that the read and the delete use.
                PersonaIdentity listed = Assert.Single(service.GetPersonas(Session, new CategoryIdentity { Id = DefaultPersonas }).Cast<Persona>()).Identity;
                Assert.Equal("Clerk", service.GetPersona(Session, listed).Identity.Name);
                service.DeletePersona(Session, listed);
            }

            Assert.Empty(this.store["PERSONA"]);
        }
    }
}
