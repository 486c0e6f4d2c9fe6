using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class CaptureFieldIdTests
    {
        /// <summary>
        /// 025's job variable processing asks for a document field's value with the base type unknown (NotSpecified): the
        /// id DOC_FIELD is split into the document variable and its field, as for a document or an unknown (None) base type.
        /// </summary>
        [Fact]
        public void ADocumentFieldIdGivenWithAnUnknownBaseTypeIsSplit()
        {
            string id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D_0123456789ABCDEF0123456789ABCDEF", field = string.Empty, attribute = string.Empty;

            Assert.True(CaptureVariableProcessor.ProcessPotentialField(VariableType.NotSpecified, ref id, ref field, ref attribute));
            Assert.Equal(("5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", "0123456789ABCDEF0123456789ABCDEF"), (id, field));
        }
    }
}
