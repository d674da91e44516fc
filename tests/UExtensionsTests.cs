/*
 * Checks string tokenizer extensions that read one token from a position passed by ref. Each skips
 * leading whitespace and leaves the index just past what it consumed.
 */
using Xunit;

public class UExtensionsTests
{
	[Fact]
	public void TokenizesOneLineOfEveryKind()
	{
		string s = " hp_2 = \"Red Fox\", -42 1aF -12.5\r\nnext";
		int i = 0;
		Assert.Equal("hp_2", s.NextIdentifier(ref i));
		Assert.True(s.NextDelimeter(ref i, '='));
		Assert.Equal("Red Fox", s.NextString(ref i));
		Assert.True(s.NextDelimeter(ref i, ','));
		Assert.Equal(-42, s.NextNumber(ref i));
		Assert.Equal(0x1aFul, s.NextHexNumber(ref i));
		Assert.Equal(-12.5f, s.NextSingle(ref i));
		// Nothing follows -12.5 on its line, so the first call returns an empty string and
		// consumes the line break, letting the second call return next.
		Assert.Equal("", s.NextLine(ref i));
		Assert.Equal("next", s.NextLine(ref i));
		Assert.Equal(s.Length, i);
		Assert.Equal("ui/bar", "bar".Prefix("ui/"));
	}

	[Fact]
	public void IdentifierNeverStartsWithADigit()
	{
		int i = 0;
		// Whitespace is skipped but a leading digit is not taken, so the result is empty at index
		// 1.
		Assert.Equal("", " 9ab".NextIdentifier(ref i));
		Assert.Equal(1, i);
	}

	[Fact]
	public void FailedDelimiterCheckLeavesTheCharacter()
	{
		int i = 0;
		// A mismatch still skips the whitespace but leaves the semicolon for the next call.
		Assert.False(" ;".NextDelimeter(ref i, ','));
		Assert.Equal(1, i);
		Assert.True(" ;".NextDelimeter(ref i, ';'));
		Assert.False(" ;".NextDelimeter(ref i, ';'));
		Assert.Equal(2, i);
	}

	/// <summary>
	/// +5 reads as 0 without moving the index, while blank input moves past the spaces.
	/// </summary>
	[Theory]
	[InlineData("+5", 0, 0)]
	[InlineData("12x", 12, 2)]
	[InlineData("  ", 0, 2)]
	public void NumberTakesOnlyAMinusSign(string s, int value, int end)
	{
		int i = 0;
		Assert.Equal(value, s.NextNumber(ref i));
		Assert.Equal(end, i);
	}

	[Fact]
	public void HexNumberStopsAtTheFirstNonHexDigit()
	{
		int i = 0;
		Assert.Equal(0xCafeul, "CafeG".NextHexNumber(ref i));
		Assert.Equal(4, i);
	}

	/// <summary>
	/// A comma is not a decimal point, so 2,5 reads 2 and stops at index 1; a trailing dot is
	/// consumed.
	/// </summary>
	[Theory]
	[InlineData("3.", 3f, 2)]
	[InlineData("7", 7f, 1)]
	[InlineData("-0.25x", -0.25f, 5)]
	[InlineData("2,5", 2f, 1)]
	[InlineData(" ", 0f, 1)]
	public void SingleStopsAtTheEndOfItsDigits(string s, float value, int end)
	{
		int i = 0;
		Assert.Equal(value, s.NextSingle(ref i));
		Assert.Equal(end, i);
	}

	/// <summary>
	/// An unclosed quote reads to the end of the input.
	/// </summary>
	[Theory]
	[InlineData("\"a b", "a b", 4)]
	[InlineData("word rest", "word", 4)]
	[InlineData(" ", "", 1)]
	public void StringIsQuotedOrAnIdentifier(string s, string value, int end)
	{
		int i = 0;
		Assert.Equal(value, s.NextString(ref i));
		Assert.Equal(end, i);
	}

	[Theory]
	[InlineData("a\rb", "a", 2)]
	[InlineData("a\nb", "a", 2)]
	[InlineData("a\r", "a", 2)]
	[InlineData("ab", "ab", 2)]
	public void LineEndsAtAnyLineBreak(string s, string value, int end)
	{
		int i = 0;
		Assert.Equal(value, s.NextLine(ref i));
		Assert.Equal(end, i);
	}

	/// <summary>
	/// Only a prefix already at the start is kept as is: b appears in a/b but not in front, giving
	/// ba/b.
	/// </summary>
	[Theory]
	[InlineData("ui/bar", "ui/", "ui/bar")]
	[InlineData("a/b", "b", "ba/b")]
	public void PrefixIsAddedUnlessAlreadyInFront(string s, string prefix, string result)
	{
		Assert.Equal(result, s.Prefix(prefix));
	}
}
