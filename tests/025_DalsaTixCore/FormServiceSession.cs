using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using Tests.Common;

namespace Tests.Core
{
    /// <summary>
    /// What a form builder reaches when the form service runs it: a session of the system resource, the
    /// server settings, and the core form and resource services at a local listener that keeps every form
    /// saved through IFormService.SaveForm (read back with the contract's own serializer).
    /// </summary>
    internal sealed class FormServiceSession : IDisposable
    {
        public const string Id = "0A1B2C3D4E5F60718293A4B5C6D7E8F9";

        public FormServiceSession()
        {
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Id, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
            ServerSettingsCache.AddItem(new ServerSettings());
            Services = new CoreServiceListener().Host<IFormService>("FormService").Host<IResourceService>("ResourceService")
                .On("SaveForm", a => new SavedForm { FormIdentity = ((Form)a[1]).FormIdentity })
                .On("GetWorkingCategory", a => new CategoryIdentity { Id = "C1" });
        }

        public CoreServiceListener Services { get; }

        public List<Form> Saved => Services.CallsOf("SaveForm").Select(a => (Form)a[1]).ToList();

        public void Dispose()
        {
            Services.Dispose();
            ServerSettingsCache.RemoveItem();
        }
    }
}
