/*
 * Runs xUnit theories on the string extension GetStringBetweenParentheses, checking the text it
 * pulls from parentheses and the cases where it must give null.
 */
using Xunit;

namespace WpfPLBatchSep.Tests
{
    public class StringHelperTests
    {
        /// <summary>
        /// "a)b(c)" shows that a closing parenthesis before the first opening one is skipped, and
        /// "X(1,A)(2,B)" shows that only the first pair is read.
        /// </summary>
        [Theory]
        [InlineData("(Medium temperature)", "Medium temperature")]
        [InlineData("MC(WATER)", "WATER")]
        [InlineData("X(1,A)(2,B)", "1,A")]
        [InlineData("A()", "")]
        [InlineData("a)b(c)", "c")]
        public void GetStringBetweenParentheses_ReturnsTheTextInsideTheFirstOpeningParenthesisAndTheNextClosingOne(string text, string expected)
        {
            Assert.Equal(expected, text.GetStringBetweenParentheses());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("   ")]
        [InlineData("Temperature")]
        [InlineData("(Temperature")]
        [InlineData("Temperature)")]
        public void GetStringBetweenParentheses_ReturnsNullWhenTheTextIsBlankOrAParenthesisIsMissing(string text)
        {
            Assert.Null(text.GetStringBetweenParentheses());
        }
    }
}
