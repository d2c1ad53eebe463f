/*
 * Covers DialPlanRule's two steps: Matches decides whether a number fits the pattern, and Apply
 * rewrites it with Remove and Add.
 */
using Welsarex.DataStructures;
using Xunit;

namespace Welsarex.Tests
{
    public class DialPlanRuleTests
    {
        /// <summary>
        /// Every rule built here is active and has no Name.
        /// </summary>
        private static DialPlanRule Rule(string match, string remove, string add)
        {
            return new DialPlanRule { IsActive = true, Match = match, Remove = remove, Add = add };
        }

        [Fact]
        public void National_number_is_matched_and_made_international()
        {
            DialPlanRule rule = Rule("0xxxxxxxxx", "0", "+41");

            Assert.True(rule.Matches("0791234567"));
            Assert.Equal("+41791234567", rule.Apply("0791234567"));
        }

        [Fact]
        public void Matches_compares_the_literal_prefix_and_the_pattern_length()
        {
            // A pattern made only of digits matches any number that starts with it, whatever the
            // number's length.
            Assert.True(Rule("0041", "", "").Matches("0041791234567"));
            Assert.False(Rule("0041", "", "").Matches("0031791234567"));

            Assert.True(Rule("9xxx", "", "").Matches("9123"));
            // With x slots the length counts too: 9xxx has four characters, so the five-digit
            // 91234 fails although it starts with 9.
            Assert.False(Rule("9xxx", "", "").Matches("91234"));
            Assert.False(Rule("9xxx", "", "").Matches("8123"));
        }

        [Fact]
        public void A_pattern_with_no_literal_digit_never_matches()
        {
            // Neither an all-x pattern nor an empty one matches, not even a four-digit number.
            Assert.False(Rule("xxxx", "", "").Matches("1234"));
            Assert.False(Rule("", "", "").Matches("1234"));
        }

        [Fact]
        public void Apply_removes_the_prefix_only_when_the_number_starts_with_it()
        {
            Assert.Equal("791234567", Rule("", "0", "").Apply("0791234567"));
            // A number that lacks the Remove prefix is passed through as it is rather than cut.
            Assert.Equal("791234567", Rule("", "0", "").Apply("791234567"));
        }

        [Fact]
        public void Apply_inserts_spaces_by_a_format_mask()
        {
            // When Add holds x slots it acts as a mask: each x takes the next digit in turn, so
            // the ten digits fill xxx xxx xx xx.
            Assert.Equal("079 123 45 67", Rule("", "", "xxx xxx xx xx").Apply("0791234567"));
        }
    }
}
