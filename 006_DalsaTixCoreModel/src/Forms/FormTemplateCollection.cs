/*
 * Collection of form templates that adds items while skipping any whose Identity.Id already
 * appears.
 */
namespace DalsaTix.Core.Model.Forms
{
    public class FormTemplateCollection : BaseCollection<FormTemplate>
    {
        public void AddUniqueFormTemplate(FormTemplate formTemplate)
        {
            // The match is on Identity.Id alone, so a later template with the same Id but
            // different content is dropped and the first one is kept.
            FormTemplate existingFormTemplate = Find(tempFormTemplate => tempFormTemplate.Identity.Id == formTemplate.Identity.Id);

            if (existingFormTemplate is null) Add(formTemplate);
        }

        public void AddUniqueRange(FormTemplateCollection formTemplates)
        {
            // Null or empty input does nothing. Each item is checked against everything already
            // present, including items added earlier in this loop, so duplicates inside the input
            // are dropped as well.
            if (formTemplates is not null && formTemplates.Count > 0)
            {
                foreach (FormTemplate template in formTemplates)
                {
                    this.AddUniqueFormTemplate(template);
                }
            }
        }
    }
}
