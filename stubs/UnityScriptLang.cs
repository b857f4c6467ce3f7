// Stand-in for the UnityScript runtime library (UnityScript.Lang) that Unity-compiled UnityScript
// code refers to. It is not that product's code: it holds only the one member the game scripts
// call, written from those calls.
#nullable disable
using System;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		/// <summary>
		/// Reads the integer at the start of the text, as UnityScript's parseInt does: leading
		/// spaces and an optional sign are allowed, reading stops at the first non-digit
		/// ("08" gives 8, "12abc" gives 12). Text with no leading digits throws FormatException.
		/// </summary>
		public static int parseInt(string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			int i = 0;
			while (i < value.Length && char.IsWhiteSpace(value[i]))
				i++;
			bool negative = false;
			if (i < value.Length && (value[i] == '-' || value[i] == '+'))
			{
				negative = value[i] == '-';
				i++;
			}
			int start = i;
			long result = 0;
			while (i < value.Length && value[i] >= '0' && value[i] <= '9')
			{
				result = checked(result * 10 + (value[i] - '0'));
				if (result > (long)int.MaxValue + 1)
					throw new OverflowException("Value was too large for an int: \"" + value + "\"");
				i++;
			}
			if (i == start)
				throw new FormatException("No integer at the start of \"" + value + "\"");
			return checked((int)(negative ? -result : result));
		}
	}
}
