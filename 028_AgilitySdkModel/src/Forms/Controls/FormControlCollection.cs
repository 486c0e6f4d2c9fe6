namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// The controls of a form cell. The SDK control base is abstract, so each core control is read
    /// into the SDK control that the control factory makes for its type; a control of a type for which
    /// the factory makes none (a capture control, for one) is left out.
    /// </summary>
    [CollectionDataContract(Name = "FormControlCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormControlCollection : List<FormControl>
    {
        /// <summary>
        /// Fills this collection from the core controls given.
        /// </summary>
        public void ConvertFromCoreModel(IEnumerable<DalsaTix.Core.Model.Forms.Controls.FormControl> coreControls)
        {
            ArgumentValidator.ValidateForNotNull("coreControls", coreControls);
            this.Clear();
            foreach (var coreControl in coreControls)
            {
                var formIdentity = new FormIdentity();
                if (coreControl.FormIdentity != null)
                {
                    formIdentity.ConvertFromCoreModel(coreControl.FormIdentity);
                }
                var control = FormControlFactory.CreateControl(formIdentity, (short)coreControl.ControlType);
                if (control != null)
                {
                    control.ConvertFromCoreModel(coreControl);
                    this.Add(control);
                }
            }
        }
    }
}
