using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    ///<summary>
    /// Represents online learning options
    ///</summary>
    [Flags]
    public enum OnlineLearningOptions
    {
        ///<summary>
        /// Do not run online learning commands
        ///</summary>
        None = 0,
        ///<summary>
        /// Run online learning on generic classification
        ///</summary>
        GenericClassification = 1,
        ///<summary>
        /// Run online learning on generic extraction
        ///</summary>
        GenericExtraction = 2,
        ///<summary>
        /// Run online learning on specific
        ///</summary>
        Specific = 4,
        ///<summary>
        /// Run online learning on limloc
        ///</summary>
        Limloc = 8,
        SupervisedLearningSeparation = 16,
        LearningDataAtDocLevel = 32,
        NoOptions = None,
        SupervisedLearningClassification = GenericClassification,
        SupervisedLearningExtraction = GenericExtraction,
        GenerateSpecificDocument = Specific,

        /// <summary>No online learning: the same as <see cref="None"/>.</summary>
        Disabled = None
    }
}
