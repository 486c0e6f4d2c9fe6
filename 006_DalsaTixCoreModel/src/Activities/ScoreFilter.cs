using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Score filter. This filter is used for tagged scoring process.
    /// </summary>
    [DataContract()]
    public class ScoreFilter
    {
        /// <summary>
        /// Number of columns that this filter has.
        /// </summary>
        private const int NumberOfFields = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScoreFilter"/> class.
        /// </summary>
        public ScoreFilter()
        {
            // Gives Filter an empty collection, so the Count check in Validate works on a new
            // instance.
            Initialize();
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        /// <value>
        /// The number of columns.
        /// </value>
        public int NumberOfColumns
        {
            // Not a DataMember, so it is never serialized and always returns NumberOfFields (2).
            get
            {
                return NumberOfFields;
            }
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>
        /// The operator.
        /// </value>
        [DataMember]
        public LogicalOperatorType ScoreOperator { get; set; }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        [DataMember]
        public ScoreFilterInfoCollection Filter { get; set; }

        /// <summary>
        /// Validates the specified tagged score filter.
        /// </summary>
        /// <param name="useScoreFilter">True to use score filter.</param>
        public void Validate(bool useScoreFilter)
        {
            ArgumentValidator.ValidateForNotNull("ScoreFilter", this);

            if (useScoreFilter && this == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.X2155_ScoreWorkFilterInvalid, null);
            }

            // With useScoreFilter false the contents are not checked at all, so an empty or
            // malformed filter passes.
            if (useScoreFilter && this != null)
            {
                // A filter in use must hold at least one entry; an empty collection is rejected in
                // the else branch.
                if (Filter.Count > 0)
                {
                    // The entries may only be combined with And or Or.
                    if (!ValidateLogicalOperator(ScoreOperator))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.X2155_ScoreWorkFilterInvalid, null);
                    }

                    if (this.NumberOfColumns != NumberOfFields)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.X2155_ScoreWorkFilterInvalid, null);
                    }

                    // Every entry must use one of the six comparisons, and the first entry that
                    // does not stops validation.
                    foreach (var tmpScoreFilterInfo in this.Filter)
                    {
                        if (!ValidateRelationalOperator(tmpScoreFilterInfo.Operator))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.X2155_ScoreWorkFilterInvalid, null);
                        }
                    }
                }
                else
                {
                    // Every failed check raises the same user error, X2155_ScoreWorkFilterInvalid,
                    // so the error alone does not say which rule was broken.
                    throw ExceptionHandler.CreateUserException(ErrorCode.X2155_ScoreWorkFilterInvalid, null);
                }
            }
        }

        /// <summary>
        /// Validates the logical operator.
        /// </summary>
        /// <param name="logicalOperator">The logical operator.</param>
        /// <returns>True if validating success.</returns>
        private bool ValidateLogicalOperator(LogicalOperatorType logicalOperator)
        {
            // Any other member fails, as does an integer cast to the enum that names no member.
            if (logicalOperator != Enumerations.LogicalOperatorType.And && logicalOperator != Enumerations.LogicalOperatorType.Or)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the relational operator.
        /// </summary>
        /// <param name="relationalOperator">The relational operator.</param>
        /// <returns>True if validating success.</returns>
        private bool ValidateRelationalOperator(OperatorType relationalOperator)
        {
            switch (relationalOperator)
            {
                case Enumerations.OperatorType.Equals:
                case Enumerations.OperatorType.NotEqualTo:
                case Enumerations.OperatorType.LessThan:
                case Enumerations.OperatorType.LessThanEqualTo:
                case Enumerations.OperatorType.GreaterThan:
                case Enumerations.OperatorType.GreaterThanEqualTo:
                    break;
                default:
                    // Any OperatorType member not listed above, or an undefined value, fails.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.Filter = new ScoreFilterInfoCollection();
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization bypasses the constructor, so this hook sets the empty collection
            // before members are read. A payload without Filter then leaves it empty rather than
            // null.
            Initialize();
        }
    }
}
