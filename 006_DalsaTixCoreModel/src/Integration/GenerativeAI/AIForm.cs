/*
 * Json.NET shape for a form with a name, a title and a list of controls.
 */
using DalsaTix.Core.Model.Forms;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    public class AIForm
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "controls")]
        public AIFormControlCollection Controls { get; set; }

        /// <summary>
        /// Replaces a null Controls, as left when the JSON has no "controls" key, with an empty
        /// collection; an existing list is kept, so repeated calls change nothing.
        /// </summary>
        public void InitializeObjects()
        {
            this.Controls = this.Controls ?? new AIFormControlCollection();
        }
    }
}
