/*
 * Adds a string extension that returns the text inside the first pair of parentheses, or null when
 * there is none.
 */
using System;

namespace WpfPLBatchSep
{
    static class StringHelper
    {
        internal static string GetStringBetweenParentheses(this string text)
        {
            // if there isn't an '(' in text, then return null
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            // "MC(WATER)" gives start 3 and end 8, so "WATER" is returned; a missing "(" makes
            // start 0.
            int start = text.IndexOf("(") + 1;
            int end = text.IndexOf(")", start);
            if (start <= 0 || end < 0)
            {
                return null;
            }
            return text.Substring(start, end - start);
        }
    }
}
