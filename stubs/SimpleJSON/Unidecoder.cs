// Stand-in for UnidecodeSharp's Unidecoder: transliteration is handed to the AnyAscii package.
using AnyAscii;

namespace BinaryAnalysis.UnidecodeSharp
{
	public static class Unidecoder
	{
		public static string Unidecode(this string input) { return input == null ? "" : input.Transliterate(); }
	}
}
