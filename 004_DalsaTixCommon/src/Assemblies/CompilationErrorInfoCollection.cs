namespace DalsaTix.Common.Assemblies
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using DalsaTix.Common.Constants;

    /// <summary>
    /// Plain holder for one compiler message, copied from a CompilerError so callers need no
    /// CodeDom types.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules",
        "SA1402:FileMayOnlyContainASingleClass", Justification = "Splitting this file into classes would get too confusing.")]
    public class CompilationErrorInfo
    {
        /// <summary>
        /// backing field for Column property
        /// </summary>
        private int column;

        /// <summary>
        /// backing field for ErrorNumber property
        /// </summary>
        private string errorNumber;

        /// <summary>
        /// backing field for ErrorText property
        /// </summary>
        private string errorText;

        /// <summary>
        /// backing field for FileName property
        /// </summary>
        private string fileName;

        /// <summary>
        /// backing field for IsWarning property
        /// </summary>
        private bool isWarning;

        /// <summary>
        /// backing field for Line property
        /// </summary>
        private int line;

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        public int Column
        {
            get
            {
                return this.column;
            }

            set
            {
                this.column = value;
            }
        }

        /// <summary>
        /// Gets or sets the error number.
        /// </summary>
        /// <value>
        /// The error number.
        /// </value>
        public string ErrorNumber
        {
            get
            {
                return this.errorNumber;
            }

            set
            {
                this.errorNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        /// <value>
        /// The error text.
        /// </value>
        public string ErrorText
        {
            get
            {
                return this.errorText;
            }

            set
            {
                this.errorText = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get
            {
                return this.fileName;
            }

            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is warning.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is warning; otherwise, <c>false</c>.
        /// </value>
        public bool IsWarning
        {
            get
            {
                return this.isWarning;
            }

            set
            {
                this.isWarning = value;
            }
        }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public int Line
        {
            get
            {
                return this.line;
            }

            set
            {
                this.line = value;
            }
        }
    }

    /// <summary>
    /// Holds the compilation error collection.
    /// </summary>
    [SuppressMessage(
            "Microsoft.StyleCop.CSharp.MaintainabilityRules",
            "SA1402:FileMayOnlyContainASingleClass", Justification = "Splitting this file into classes would get too confusing.")]
    public class CompilationErrorInfoCollection : List<CompilationErrorInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompilationErrorInfoCollection" /> class.
        /// </summary>
        /// <param name="count">The count.</param>
        public CompilationErrorInfoCollection(int count)
            : base(count)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompilationErrorInfoCollection" /> class.
        /// </summary>
        public CompilationErrorInfoCollection()
            : base()
        {
        }

        /// <summary>
        /// Gets the errors as text.
        /// </summary>
        /// <value>The errors as text.</value>
        public string ErrorsAsText
        {
            get
            {
                StringBuilder strError = new StringBuilder();
                foreach (CompilationErrorInfo err in this)
                {
                    strError.Append(err.ErrorText);
                    strError.Append(Environment.NewLine);
                }

                return strError.ToString();
            }
        }

        /// <summary>
        /// True when any entry, warning or error, has a code listed as a file access error.
        /// </summary>
        public bool HasAssemblyLockedErrorCode
        {
            get
            {
                return Find(errorInfo => GeneralConstants.FileAccessError.Contains(errorInfo.ErrorNumber)) != null;
            }
        }

        /// <summary>
        /// Copies to list.
        /// </summary>
        /// <returns>List with only the compilation error is.</returns>
        public List<string> ConvertToGenericCollection()
        {
            List<string> arrError = new List<string>();

            foreach (CompilationErrorInfo err in this)
            {
                arrError.Add(err.ErrorText);
            }

            return arrError;
        }
    }
}
