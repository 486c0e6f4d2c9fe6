using System.Collections.Generic;

namespace DalsaTix.Common.CodeGenerators
{
    /// <summary>
    /// This collection store the list of localized file
    /// available in the system
    /// </summary>
    public class LocalizedFileGeneratorCollection : List<LocalizedFileGenerator>
    {

    }
}
