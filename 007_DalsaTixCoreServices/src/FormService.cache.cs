using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Form cache look-up that DataModelService and AIService use in-process.
    /// </summary>
    public partial class FormService
    {
        /// <summary>
        /// Gets the runtime form's cache data (summary, form and capture layout): reading the runtime
        /// summary puts a form read from the database into the runtime form cache, from which the entry is
        /// then taken; where the cache has none, the entry is built from the summary and the form itself.
        /// </summary>
        /// <param name="runtimeFormIdentity">The form and site.</param>
        /// <returns>The form's cache data.</returns>
        public FormCacheData GetFormCacheData(RuntimeFormIdentity runtimeFormIdentity)
        {
            FormReader formReader = new FormReader();
            RuntimeFormSummary runtimeFormSummary = formReader.GetRuntimeFormSummary(runtimeFormIdentity, FormTargetDevice.Default);
            FormIdentity formIdentity = runtimeFormSummary != null && runtimeFormSummary.FormSummary != null
                ? runtimeFormSummary.FormSummary.FormIdentity
                : runtimeFormIdentity.FormIdentity;

            FormCacheData formCacheData = RuntimeFormCache.GetItem(formIdentity.Id, formIdentity.Version);
            if (formCacheData == null)
            {
                formCacheData = new FormCacheData();
                formCacheData.RuntimeFormSummary = runtimeFormSummary;
                formCacheData.FormData = formReader.GetForm(formIdentity);
            }

            return formCacheData;
        }
    }
}
