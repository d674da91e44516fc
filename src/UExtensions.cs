/*
 * Provides cursor-based string scanning. Each Next method except NextLine skips leading
 * whitespace, reads one token starting at index, and leaves index just past what it consumed, so
 * calls can be chained over one string. None of them throws at the end of the source; they return
 * whatever was read so far.
 */
using UnityEngine;
using System;

public static class UExtensions
{
	#region String Extensions
	public static string Prefix(this string str, string prefix)
	{
		// Uses an ordinal comparison; for example, "abc".Prefix("/") gives "/abc", while "/abc" is
		// returned unchanged.
		return str.StartsWith(prefix, StringComparison.Ordinal) ? str : prefix + str;
	}
	
	#region Tokenizer Methods
	public static string NextIdentifier(this string source, ref int index)
	{
		// Identifier except number...
		
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;
		
		// A digit is allowed only after the first character, so "  9ab" returns an empty string
		// with index left on the 9.
		int i = index;
		for (; index < source.Length; index ++)
		{
			char letter = source[index];
			if ((!char.IsLetterOrDigit(letter) && letter != '_') || (i == index && char.IsDigit(letter)))
				break;
		}
		
		return source.Substring(i, index - i);
	}
	
	public static bool NextDelimeter(this string source, ref int index, char delimeter)
	{
		
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;
		
		// Whitespace is consumed even when the delimiter does not match.
		if (index < source.Length && source[index] == delimeter)
		{
			index ++;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// No overflow check: digits past int range wrap.
	/// </summary>
	public static int NextNumber(this string source, ref int index)
	{
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;
		
		int value = 0;
		int sign = 1;
		
		// A lone minus gives 0 with index moved past it; "-42x" gives -42 and stops at the x.
		if (index < source.Length && source[index] == '-')
		{
			sign = -1;
			index ++;
		}
		
		for (; index < source.Length; index ++)
		{
			char digit = source[index];
			if (!char.IsDigit(digit))
				return value * sign;
			value = value * 10 + (digit - '0');
		}
		
		return value * sign;
	}
	
	public static ulong NextHexNumber(this string source, ref int index)
	{
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;
		
		// No sign and no 0x prefix are read, so "0x1F" returns 0 with index on the x. Past sixteen
		// digits, the high bits are shifted out.
		ulong value = 0;
		
		for (; index < source.Length; index ++)
		{
			char digit = source[index];
			if (digit >= '0' && digit <= '9')
				value = (value << 4) + (ulong)(digit - '0');
			else if (digit >= 'A' && digit <= 'F')
				value = (value << 4) + (ulong)(digit - 'A' + 10);
			else if (digit >= 'a' && digit <= 'f')
				value = (value << 4) + (ulong)(digit - 'a' + 10);
			else
				return value;
		}
		
		return value;
	}

	public static float NextSingle(this string source, ref int index)
	{
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;
		
		float integer = 0;
		float sign = 1;
		
		if (index < source.Length && source[index] == '-')
		{
			sign = -1;
			index ++;
		}
		
		for (; index < source.Length; index ++)
		{
			char digit = source[index];
			if (digit == '.')
				break;
			else if (!char.IsDigit(digit))
				return integer * sign;
			integer = integer * 10 + (digit - '0');
		}
		// Index is on the dot here, or at the end of the source. For example, "12.5" reads 12,
		// then adds 5 times 0.1 to give 12.5.
		float fraction = 1;
		if (index < source.Length)
			index ++;
		for (; index < source.Length; index ++)
		{
			char digit = source[index];
			if (!char.IsDigit(digit))
				return integer * sign;
			fraction /= 10f;
			integer += (digit - '0') * fraction;
		}
		
		return integer * sign;
	}
	
	public static string NextString(this string source, ref int index)
	{
		for (; index < source.Length; index ++)
			if (!char.IsWhiteSpace(source, index))
				break;

		// Unquoted text falls back to an identifier.
		if (index >= source.Length || source[index] != '"')
			return NextIdentifier(source, ref index);

		string value = string.Empty;

		index ++;
		// There are no escapes: the next quote ends the string, and if no closing quote is found
		// the rest of the source is returned.
		for (; index < source.Length; index ++)
		{
			char letter = source[index];

			if (letter == '"')
			{
				index ++;
				return value;
			}

			value += letter;
		}
		
		return value;
	}
	
	public static string NextLine(this string source, ref int index)
	{
		string value = string.Empty;

		// Leading whitespace is kept. CR LF, a lone CR and a lone LF each end a line and are
		// consumed; at the end of the source, the remaining text is returned.
		for (; index < source.Length; index ++)
		{
			char letter = source[index];

			if (letter == '\r')
			{
				if (++ index < source.Length && source[index] == '\n')
					index ++;
				return value;
			}

			if (letter == '\n')
			{
				index ++;
				return value;
			}

			value += letter;
		}
		
		return value;
	}
	#endregion
	#endregion
}
