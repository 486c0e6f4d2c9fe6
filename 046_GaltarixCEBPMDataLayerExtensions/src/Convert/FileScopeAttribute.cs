/*
 * Tags a converter class with FileScope flags. The name table builder fills a class's NameTable
 * properties only when those flags contain the requested scope.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal sealed class FileScopeAttribute : Attribute
    {
        readonly FileScope _fileScope;

        internal FileScopeAttribute(FileScope fileScope)
        {
            _fileScope = fileScope;
        }

        internal FileScope FileScope
        {
            get { return _fileScope; }
        }
    }
}
