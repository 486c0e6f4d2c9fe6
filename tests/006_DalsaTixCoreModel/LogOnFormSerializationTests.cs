/*
 * Sends a log-on form through a DataContractSerializer typed for the base Form and expects it back
 * as a LogOnForm.
 */
using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using Xunit;

namespace Tests.CoreModel
{
    public class LogOnFormSerializationTests
    {
        [Fact]
        public void ALogOnFormCrossesTheDataContractSerializerAsAForm()
        {
            // The second argument of CreateForm becomes FormIdentity.Name, which is checked after
            // the round trip.
            Form form = FormFactory.CreateForm(FormType.LogOnForm, "Sign in");
            var serializer = new DataContractSerializer(typeof(Form));

            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, form);
                // The stream is rewound so ReadObject reads from the start.
                stream.Position = 0;
                // IsType requires the exact derived class, not just some Form.
                var back = Assert.IsType<LogOnForm>(serializer.ReadObject(stream));
                Assert.Equal("Sign in", back.FormIdentity.Name);
            }
        }
    }
}
