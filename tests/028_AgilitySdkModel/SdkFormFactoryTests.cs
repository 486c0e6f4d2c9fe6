/*
 * For each constant on the SDK FormType, builds an SDK form through the SDK factory and converts
 * it to the core. It checks that the core form has the same numeric type and the same class the
 * core factory builds for that type.
 */
using System.Reflection;
using Agility.Sdk.Model.Forms;
using Xunit;
using CoreFormFactory = DalsaTix.Core.Model.Forms.FormFactory;
using CoreFormType = DalsaTix.Core.Model.Enumerations.FormType;

namespace Tests.SdkModel
{
    public class SdkFormFactoryTests
    {
        [Fact]
        public void EverySdkFormTypeConvertsToTheCoreFormOfItsType()
        {
            foreach (FieldInfo field in typeof(Agility.Sdk.Model.FormType).GetFields())
            {
                // Each constant is read as a static short, and the same number is then cast to the
                // core FormType enum, so the test holds only if both sides use the same numbering.
                short formType = (short)field.GetValue(null);

                // As the SDK services build a form and hand it to the core services.
                var core = FormFactory.CreateForm(formType, "Claims").ConvertToCoreModel();

                Assert.Equal((CoreFormType)formType, core.FormType);
                Assert.Equal(CoreFormFactory.CreateForm((CoreFormType)formType, "Claims").GetType(), core.GetType());
            }
        }
    }
}
