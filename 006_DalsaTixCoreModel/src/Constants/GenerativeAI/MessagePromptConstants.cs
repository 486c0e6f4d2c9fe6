using System.Linq;

namespace DalsaTix.Core.Model.Constants.GenerativeAI
{
    /// <summary>
    /// Constants for generative ai message Prompts
    /// </summary>
    public static class MessagePromptConstants
    {
        /// <summary>
        /// The date prompt
        /// </summary>
        public const string DatePrompt = "Format any dates in ISO. You must ONLY return a date and do not return any other text";

        /// <summary>
        /// The date prompt for a data object
        /// </summary>
        public const string DatePromptForDataObject = "Format date in ISO if found";

        /// <summary>
        /// The boolean prompt
        /// </summary>
        public const string BooleanPrompt = "You must ONLY return with true or false and do not return any other text";

        /// <summary>
        /// The number prompt
        /// </summary>
        public const string NumberPrompt = "You must ONLY return a number and do not return any other text";

        /// <summary>
        /// The Integer prompt
        /// </summary>
        public const string IntegerPrompt = "You must ONLY return an integer and do not return any other text";

        /// <summary>
        /// The Xml prompt
        /// </summary>
        public const string Xml = "You must ONLY return the structure of Xml data and do not return any other text";

        /// <summary>
        /// No JSON Prompt
        /// </summary>
        public const string NarrationPrompt = "DO NOT return the response in JSON format unless requested in the user prompt";

        /// <summary>
        /// Image with case data prompt
        /// </summary>
        public const string ImageWithCaseDataPrompt = "Return the response from both the image and the case details.";

        /// <summary>
        /// The html prompt
        /// </summary>
        public const string HtmlPrompt = ". Please return the exact answer in HTML format";

        /// <summary>
        /// The html prompt for a knowledge base
        /// </summary>
        public const string HtmlPromptForKB = ". Please return the response with document reference in HTML format";
    }
}
