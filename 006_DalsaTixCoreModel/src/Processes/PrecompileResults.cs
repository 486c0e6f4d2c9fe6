/*
 * Data contract for the outcome of a precompile step: a success flag followed by the collection of
 * compilation errors.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model;

    [DataContract]
    public class PrecompileResults
    {
        #region Constructors

        public PrecompileResults()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember(Name = "Succeeded", Order = 1, IsRequired = true)]
        public bool Succeeded { get; set; }

        /// <summary>
        /// The wire name is CompilationErrorCollection rather than the property name, so renaming
        /// the property leaves the serialized form unchanged; IsRequired makes deserialization fail
        /// if the element is absent.
        /// </summary>
        [DataMember(Name = "CompilationErrorCollection", Order = 2, IsRequired = true)]
        public CompilationErrorCollection CompilerErrors { get; set; }

        #endregion Public properties

        #region Private methods

        private void Initialize()
        {
        }

        #endregion Private methods

        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
