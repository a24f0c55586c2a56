/*
 * Parses the "Limitations" app setting on first use into a map from lower-cased server name to
 * lower-cased database names, then answers whether a server or a server and database may be used.
 * A missing or empty setting means no limits. Lookups ignore case because both the stored names
 * and the arguments are lower-cased.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace OlapFramework.Utils
{
	public static class Limitations
	{
		/// <summary>
		/// Server name to its allowed databases; a "*" entry allows every database on that server.
		/// </summary>
		private static Dictionary<string, List<string>> sLimitations;
		private static bool sNoLimitations;
		private static bool sInitialized = false;

		private static void Initialize()
		{
			string setting = ConfigurationManager.AppSettings["Limitations"];
			if (string.IsNullOrEmpty(setting))
			{
				sNoLimitations = true;
			}
			else
			{
				Dictionary<string, List<string>> limitations = new Dictionary<string, List<string>>();
				try
				{
					// Entries look like "{srv:[db1],[db2]}", and braces, brackets and spaces are
					// optional; that example gives server "srv" with "db1" and "db2".
					string[] entries = setting.Split(new char[] { ';' });
					foreach (string entry in entries)
					{
						string trimmedEnd = entry.TrimEnd(new char[] { ' ', '}' });
						string text = trimmedEnd.TrimStart(new char[] { ' ', '{' });
						int colon = text.IndexOf(':');
						// An entry with no colon, including the empty entry a trailing ';' yields,
						// makes IndexOf return -1, so Substring throws.
						string server = text.Substring(0, colon).ToLowerInvariant();
						List<string> databases = new List<string>();
						string[] items = text.Substring(colon + 1).Split(new char[] { ',' });
						foreach (string item in items)
						{
							databases.Add(item.TrimEnd(new char[] { ' ', ']' }).TrimStart(new char[] { ' ', '[' }).ToLowerInvariant());
						}
						// A server listed twice makes Add throw, which also fails the whole
						// setting.
						limitations.Add(server, databases);
					}
				}
				catch (Exception ex)
				{
					// Because this throws before sInitialized is set, every later call parses the
					// setting again and throws again.
					throw new Exceptions.ExceptionLimitations(setting, ex);
				}
				sLimitations = limitations;
				sNoLimitations = false;
			}
			sInitialized = true;
		}

		public static List<string> Allowed(string aServer)
		{
			if (string.IsNullOrEmpty(aServer))
			{
				return new List<string>(0);
			}
			if (!sInitialized)
			{
				Initialize();
			}
			aServer = aServer.ToLowerInvariant();
			if (sNoLimitations)
			{
				// "*" tells callers that every database is allowed.
				return new List<string>(new string[] { "*" });
			}
			if (!sLimitations.ContainsKey(aServer))
			{
				return new List<string>(0);
			}
			// Returns the stored list itself, so changes made by a caller affect later checks.
			return sLimitations[aServer];
		}

		public static bool Allowed(string aServer, string aDatabase)
		{
			if (!sInitialized)
			{
				Initialize();
			}
			aServer = aServer.ToLowerInvariant();
			aDatabase = aDatabase.ToLowerInvariant();
			if (sNoLimitations)
			{
				return true;
			}
			if (sLimitations.ContainsKey(aServer))
			{
				List<string> databases;
				if (!(databases = sLimitations[aServer]).Contains("*"))
				{
					return databases.Contains(aDatabase);
				}
				return true;
			}
			return false;
		}
	}
}
