/*
 * Contract for a single configuration step of a web role that takes no arguments and returns no
 * result.
 */
#region Using


#endregion

namespace DalsaTix.Core.Model.Interfaces.Azure
{
    public interface IWebRoleConfig
    {
        void Configure();
    }
}
