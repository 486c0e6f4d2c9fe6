/*
 * Punctuation and currency or credit markers for formatting values. The hyphen and brackets exist
 * in both char and string form, so either can be passed where a char or a string parameter is
 * required.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class FormatterConstants
    {
        public const string Dot = ".";
        public const string Comma = ",";
        public const char CharHyphen = '-';
        public const string StringHyphen = "-";
        public const char CharAsterisk = '*';
        public const char CharSpace = ' ';
        public const char CharDot = '.';
        public const char CharComma = ',';
        public const char CharOpenBracket = '(';
        public const string StringOpenBracket = "(";
        public const char CharCloseBracket = ')';
        public const string StringCloseBracket = ")";
        public const char CharQuote = '\'';
        public const char CharPlus = '+';
        public const string CR = "cr";
        public const string Credit = "CREDIT";
        public const string SDollar = "S$";
    }
}
