/*
 * Exercises shared helpers: an AND rule processor and its adapter to a rule, a file name
 * validator, a random token generator, invariant string conversion, zip compression and property
 * lookup from expressions. Each test checks normal results together with the edge cases a helper
 * rejects or passes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RalleTro.WELTERIX.Common;
using RalleTro.WELTERIX.Common.Validation;
using Xunit;

namespace Tests
{
    public class RalleTroCommonTests
    {
        /// <summary>
        /// A test rule that yields one error message when the value is below its minimum and an
        /// empty list otherwise.
        /// </summary>
        private class AtLeast : IProcessingRule<int, string>
        {
            private readonly int _min;

            public AtLeast(int min)
            {
                _min = min;
            }

            public IList<string> Apply(int context)
            {
                return context < _min ? new List<string> { "меньше " + _min } : new List<string>();
            }
        }

        [Fact]
        public void AndProcessorReportsFirstFailingRule()
        {
            var processor = new RuleBasedProcessorAND<int, string>();
            processor.AddRule(new AtLeast(1));
            processor.AddRule(new AtLeast(10));
            Assert.True(processor.Process(20).IsValid);
            // 5 passes the first rule and fails only the second, so one message is reported.
            Assert.Equal(new[] { "меньше 10" }, processor.Process(5).Errors);
            // 0 fails both rules but only the first message appears, so the rules run in order and
            // processing stops at the first failure.
            Assert.Equal(new[] { "меньше 1" }, processor.Process(0).Errors);

            var outer = new RuleBasedProcessorAND<int, string>();
            // Wrapped as a rule, the inner processor passes its errors through the outer one
            // unchanged.
            outer.AddRule(new RuleBasedProcessorAsRuleAdapter<int, string>(processor));
            Assert.True(outer.Process(20).IsValid);
            Assert.Equal(new[] { "меньше 10" }, outer.Process(5).Errors);
        }

        [Fact]
        public void FileNameValidatorRejectsOnlyMetaAndCard()
        {
            // meta.xml and card.xml are rejected in any letter case, while the same names with a
            // further extension are allowed.
            Assert.False(FileNameValidator.IsNameValid("meta.xml"));
            Assert.False(FileNameValidator.IsNameValid("CARD.XML"));
            Assert.True(FileNameValidator.IsNameValid("meta.xml.sig"));
            Assert.True(FileNameValidator.IsNameValid("card.xml.sig"));
            Assert.True(FileNameValidator.IsNameValid("скан.jpg"));
        }

        [Fact]
        public void TokenGeneratorMakesLatinCapitalsOfSize()
        {
            var generator = new VariableSizeTokenGenerator();
            var token = generator.Generate();
            // The default length is 32, using only capital Latin letters.
            Assert.Equal(32, token.Length);
            Assert.True(token.All(c => c >= 'A' && c <= 'Z'));
            generator.Size = 16;
            Assert.Equal(16, generator.Generate().Length);
            // Sizes below 16 and above 256 are rejected, while 16 itself is accepted.
            Assert.Throws<ArgumentOutOfRangeException>(() => generator.Size = 15);
            Assert.Throws<ArgumentOutOfRangeException>(() => generator.Size = 257);
        }

        [Fact]
        public void ConvertsStringsInvariantly()
        {
            Assert.Equal(42, StringConvertationHelper.Convert<int>("42"));
            // 1.5 parses with a point as the separator whatever the current culture, and Guid text
            // matches regardless of case.
            Assert.Equal(1.5, StringConvertationHelper.Convert<double>("1.5"));
            Assert.Equal(new Guid("71CE34E1-2863-4F73-8E5E-F47A8F73E9B4"), StringConvertationHelper.Convert<Guid>("71ce34e1-2863-4f73-8e5e-f47a8f73e9b4"));
            // A null input gives back the supplied default.
            Assert.Equal(7, StringConvertationHelper.Convert(null, 7));
            // object has no conversion, so NotSupportedException is raised.
            Assert.Throws<NotSupportedException>(() => StringConvertationHelper.Convert<object>("x"));
        }

        [Fact]
        public void ZipUtilRoundTrips()
        {
            Assert.Equal("Файл тома", ZipUtil.UnZip(ZipUtil.Zip("Файл тома")));
            // The byte cast wraps 0 to 999 into repeating values 0 to 255, so every byte value is
            // covered.
            var bytes = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();
            Assert.Equal(bytes, ZipUtil.UnZipToBytes(ZipUtil.Zip(bytes)));
            // The cast selects the string overload, and null in gives null out in both directions.
            Assert.Null(ZipUtil.Zip((string)null));
            Assert.Null(ZipUtil.UnZip(null));
        }

        [Fact]
        public void TakesPropertyNameFromLambda()
        {
            Expression<Func<string, int>> length = s => s.Length;
            Assert.Equal("Length", length.GetPropertyName());
            Assert.Equal(typeof(int), length.GetPropertyInfo().PropertyType);
            Expression<Func<string, string>> call = s => s.Trim();
            // A method call instead of a property access throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => call.GetPropertyName());
        }
    }
}
