using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// String helpers: repetition, paths and file names, MDX text, wildcard masks, delimited lists.
	/// </summary>
	public static class StringUtils
	{
		#region Constants
		/// <summary>Stands in for an escaped "*" while wildcards are processed.</summary>
		public const string WILDCARD_TEMP_REPLACEMENT = "\u0001WILDCARD\u0001";
		#endregion

		#region Public Methods
		/// <summary><paramref name="aText"/> repeated <paramref name="aCount"/> times.</summary>
		public static string StringRepeat(string aText, int aCount)
		{
			StringBuilder vResult = new StringBuilder();
			for (int i = 0; i < aCount; i++)
				vResult.Append(aText);
			return vResult.ToString();
		}

		/// <summary>Same as <see cref="StringRepeat"/>.</summary>
		public static string Duplicate(string aText, int aCount)
		{
			return StringRepeat(aText, aCount);
		}

		/// <summary>The name with every character not allowed in a file name replaced by "_".</summary>
		public static string FileNameEncode(string aFileName)
		{
			foreach (char c in Path.GetInvalidFileNameChars())
				aFileName = aFileName.Replace(c, '_');
			return aFileName.Replace('\\', '_').Replace('/', '_').Replace(':', '_').Replace('*', '_').Replace('?', '_').Replace('"', '_').Replace('<', '_').Replace('>', '_').Replace('|', '_');
		}

		/// <summary>The trimmed path ending with a "\" (<paramref name="aSeparatorEnd"/> true) or without one.</summary>
		public static string DirectoryPathRefine(string aPath, bool aSeparatorEnd = true)
		{
			aPath = (aPath ?? string.Empty).Trim().TrimEnd('\\', '/');
			return aSeparatorEnd ? aPath + "\\" : aPath;
		}

		/// <summary>The MDX without the characters XML cannot carry (it travels inside XMLA).</summary>
		public static string MDXEncode(string aMDX)
		{
			StringBuilder vResult = new StringBuilder(aMDX.Length);
			foreach (char c in aMDX)
				if (XmlConvert.IsXmlChar(c) || char.IsSurrogate(c))
					vResult.Append(c);
			return vResult.ToString();
		}

		public static bool Equals(string aText1, string aText2, bool aIgnoreCase)
		{
			return string.Compare(aText1, aText2, aIgnoreCase, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>True when both texts are equal once trimmed, ignoring case.</summary>
		public static bool CompareTrimmedCI(string aText1, string aText2)
		{
			return Equals((aText1 ?? string.Empty).Trim(), (aText2 ?? string.Empty).Trim(), true);
		}

		/// <summary>The text ending with <paramref name="aSuffix"/> (added when missing).</summary>
		public static string StringSuffixForce(string aText, string aSuffix)
		{
			return aText.EndsWith(aSuffix, StringComparison.Ordinal) ? aText : aText + aSuffix;
		}

		/// <summary>The culture's native name with a capital first letter.</summary>
		public static string CultureInfoNativeNameGet(CultureInfo aCulture)
		{
			string vName = aCulture.NativeName;
			return vName.Length == 0 ? vName : char.ToUpper(vName[0], aCulture) + vName.Substring(1);
		}

		/// <summary>The mask without its leading and trailing "*".</summary>
		public static string EdgeWildcardsRemove(string aMask)
		{
			return aMask.Trim('*');
		}

		/// <summary>"Name (2)", "Name (3)" … : the first one not in <paramref name="aUsedNames"/>.</summary>
		public static string PageCopyNameGet(string aName, List<string> aUsedNames)
		{
			string vBase = Regex.Replace(aName, @"\s\(\d+\)$", string.Empty);
			for (int i = 2; ; i++)
			{
				string vName = string.Format("{0} ({1})", vBase, i);
				if (!aUsedNames.Contains(vName))
					return vName;
			}
		}

		/// <summary>True for a syntactically valid e-mail address.</summary>
		public static bool EmailValidate(string aEmail)
		{
			return !string.IsNullOrEmpty(aEmail) && Regex.IsMatch(aEmail.Trim(), @"^[\w!#$%&'*+/=?^`{|}~.-]+@[\w-]+(\.[\w-]+)*\.[A-Za-z]{2,}$");
		}

		/// <summary>An enum member name without its lower-case prefix: "smAscending" → "Ascending".</summary>
		public static string EnumValuePrefixDelete(string aValue)
		{
			int i = 0;
			while (i < aValue.Length && char.IsLower(aValue[i]))
				i++;
			return i == aValue.Length ? aValue : aValue.Substring(i);
		}

		/// <summary>A readable enum member name: prefix removed, words split: "ltAllUsers" → "All Users".</summary>
		public static string EnumValueToString(string aValue)
		{
			return Regex.Replace(EnumValuePrefixDelete(aValue), @"(?<=[a-z0-9])(?=[A-Z])", " ");
		}

		/// <summary>
		/// Splits a delimited string; <paramref name="aEscapedDelimiter"/> stands for a delimiter
		/// inside an item: ("a\;b;c", ";", "\;") gives "a;b" and "c".
		/// </summary>
		public static List<string> DS_WithDelimeterReplacementToList(string aText, string aDelimiter, string aEscapedDelimiter)
		{
			List<string> vResult = new List<string>();
			foreach (string vItem in aText.Replace(aEscapedDelimiter, WILDCARD_TEMP_REPLACEMENT + "D").Split(new[] { aDelimiter }, StringSplitOptions.None))
				vResult.Add(vItem.Replace(WILDCARD_TEMP_REPLACEMENT + "D", aDelimiter));
			return vResult;
		}

		/// <summary>
		/// Splits "name1=value1;name2=value2" (the delimiters given) into names and values;
		/// empty pairs are skipped, a pair without "=" has an empty value.
		/// </summary>
		public static void NVDS_ToNamesAndValues(string aText, string aPairDelimiter, string aNameValueDelimiter, out string[] aNames, out string[] aValues)
		{
			List<string> vNames = new List<string>(), vValues = new List<string>();
			foreach (string vPair in aText.Split(new[] { aPairDelimiter }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (vPair.Trim().Length == 0)
					continue;
				int i = vPair.IndexOf(aNameValueDelimiter, StringComparison.Ordinal);
				vNames.Add((i < 0 ? vPair : vPair.Substring(0, i)).Trim());
				vValues.Add(i < 0 ? string.Empty : vPair.Substring(i + aNameValueDelimiter.Length).Trim());
			}
			aNames = vNames.ToArray();
			aValues = vValues.ToArray();
		}
		#endregion
	}
}
