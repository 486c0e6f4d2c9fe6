/*
 * Serializable model of a horizontal rule form control. It holds a color string, a flag for
 * whether that color is a theme color, and a CSS class. It has no logic beyond choosing its
 * control type when built with a FormIdentity.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    [DataContract()]
    public class HorizontalRuleControl : FormControl
    {
        #region constructors
        public HorizontalRuleControl()
        {
            Initialize();
        }

        public HorizontalRuleControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.HorizontalRule)
        {
        }
        #endregion

        #region public properties
        [DataMember()]
        public string Color { get; set; }

        [DataMember()]
        public bool IsThemeColor { get; set; }

        [DataMember()]
        public string CssClass { get; set; }
        #endregion

        #region methods
        #region deserialization
        private void Initialize()
        {
        }

        /// <summary>
        /// Data-contract deserialization runs this hook instead of a constructor; Initialize
        /// currently sets nothing.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
