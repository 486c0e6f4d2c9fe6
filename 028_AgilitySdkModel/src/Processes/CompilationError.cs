namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// A compiler error or warning of a process's script, as the core model holds it in a
    /// <see cref="System.CodeDom.Compiler.CompilerError"/>.
    /// </summary>
    [DataContract(Name = "CompilationError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CompilationError : IExtensibleDataObject, ICoreModelConvertible<System.CodeDom.Compiler.CompilerError>
    {
        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "FileName", Order = 1, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        [DataMember(Name = "Line", Order = 2, IsRequired = false)]
        public int Line { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        [DataMember(Name = "Column", Order = 3, IsRequired = false)]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the error number.
        /// </summary>
        [DataMember(Name = "ErrorNumber", Order = 4, IsRequired = false)]
        public string ErrorNumber { get; set; }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        [DataMember(Name = "ErrorText", Order = 5, IsRequired = false)]
        public string ErrorText { get; set; }

        /// <summary>
        /// Gets or sets whether this is a warning.
        /// </summary>
        [DataMember(Name = "IsWarning", Order = 6, IsRequired = false)]
        public bool IsWarning { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public System.CodeDom.Compiler.CompilerError ConvertToCoreModel()
        {
            return new System.CodeDom.Compiler.CompilerError(this.FileName, this.Line, this.Column, this.ErrorNumber, this.ErrorText) { IsWarning = this.IsWarning };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(System.CodeDom.Compiler.CompilerError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FileName = coreModelObject.FileName;
            this.Line = coreModelObject.Line;
            this.Column = coreModelObject.Column;
            this.ErrorNumber = coreModelObject.ErrorNumber;
            this.ErrorText = coreModelObject.ErrorText;
            this.IsWarning = coreModelObject.IsWarning;
        }
    }

    /// <summary>
    /// A collection of <see cref="CompilationError"/>.
    /// </summary>
    [CollectionDataContract(Name = "CompilationErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CompilationErrorCollection : BaseCollection<CompilationError, System.CodeDom.Compiler.CompilerError>
    {
    }
}
