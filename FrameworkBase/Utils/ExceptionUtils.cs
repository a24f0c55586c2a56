using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Text;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Helpers over exception chains (an exception and its InnerException, InnerException's inner …):
	/// search by type and texts for messages and logs.
	/// </summary>
	public static class ExceptionUtils
	{
		#region Search
		/// <summary>The first exception of the chain that is an <paramref name="aType"/>, or null.</summary>
		public static Exception InnerFindFirst(Exception aException, Type aType)
		{
			return InnerAnyOfFind(aException, aType);
		}

		/// <summary>As <see cref="InnerFindFirst(Exception, Type)"/>; gives the message of the exception found.</summary>
		public static bool InnerFindFirst(Exception aException, Type aType, out string aMessage)
		{
			Exception vFound = InnerAnyOfFind(aException, aType);
			aMessage = vFound == null ? null : vFound.Message;
			return vFound != null;
		}

		/// <summary>The last (innermost) exception of the chain that is an <paramref name="aType"/>, or null.</summary>
		public static Exception InnerFindLast(Exception aException, Type aType)
		{
			Exception vResult = null;
			for (Exception e = aException; e != null; e = e.InnerException)
				if (aType.IsInstanceOfType(e))
					vResult = e;
			return vResult;
		}

		/// <summary>The first exception of the chain that is of any of the types, or null.</summary>
		public static Exception InnerAnyOfFind(Exception aException, params Type[] aTypes)
		{
			for (Exception e = aException; e != null; e = e.InnerException)
				foreach (Type vType in aTypes)
					if (vType.IsInstanceOfType(e))
						return e;
			return null;
		}

		/// <summary>The last exception of the chain (the root cause).</summary>
		public static Exception InnermostFind(Exception aException)
		{
			Exception e = aException;
			while (e != null && e.InnerException != null)
				e = e.InnerException;
			return e;
		}

		public static WebException InnerWebExceptionFind(Exception aException)
		{
			return (WebException)InnerFindFirst(aException, typeof(WebException));
		}

		public static SqlException InnerSqlExceptionFind(Exception aException)
		{
			return (SqlException)InnerFindFirst(aException, typeof(SqlException));
		}

		public static ExceptionWin32 InnerExceptionWin32Find(Exception aException)
		{
			return (ExceptionWin32)InnerFindFirst(aException, typeof(ExceptionWin32));
		}
		#endregion

		#region Texts
		/// <summary>
		/// Full text for logs: for each exception of the chain its type, message, the properties
		/// marked with <see cref="ExceptionPropertyLogWriteAttribute"/> and the stack trace.
		/// </summary>
		public static string ToString(Exception aException)
		{
			StringBuilder vText = new StringBuilder();
			for (Exception e = aException; e != null; e = e.InnerException)
			{
				if (vText.Length > 0)
					vText.AppendLine("---> Inner exception:");
				vText.AppendLine(e.GetType().FullName + ": " + e.Message);
				foreach (PropertyInfo vProperty in e.GetType().GetProperties())
					if (vProperty.IsDefined(typeof(ExceptionPropertyLogWriteAttribute), true))
						vText.AppendLine(vProperty.Name + " = " + vProperty.GetValue(e, null));
				if (e.StackTrace != null)
					vText.AppendLine(e.StackTrace);
			}
			return vText.ToString();
		}

		/// <summary>
		/// Text shown as details to the user: the message alone for an exception the user caused
		/// (kind User or Warning), else the full text of <see cref="ToString(Exception)"/>.
		/// </summary>
		public static string ToStringConditional(this Exception aException)
		{
			if (aException == null)
				return string.Empty;
			ExceptionFramework vFramework = aException as ExceptionFramework;
			if (vFramework != null && (vFramework.Kind == ExceptionKind.User || vFramework.Kind == ExceptionKind.Warning))
				return aException.Message;
			return ToString(aException);
		}

		/// <summary>One line per exception of the chain: type and message.</summary>
		public static string ToStringShort(Exception aException)
		{
			StringBuilder vText = new StringBuilder();
			for (Exception e = aException; e != null; e = e.InnerException)
				vText.AppendLine(e.GetType().Name + ": " + e.Message);
			return vText.ToString();
		}

		/// <summary>The messages of the inner exceptions (the chain below the outer one), one per line.</summary>
		public static string ToStringInternalMessages(Exception aException)
		{
			StringBuilder vText = new StringBuilder();
			for (Exception e = aException == null ? null : aException.InnerException; e != null; e = e.InnerException)
				vText.AppendLine(e.Message);
			return vText.ToString().TrimEnd();
		}

		/// <summary>The message of a configuration error with the file and line it points at.</summary>
		public static string ConfigExceptionFormat(ConfigurationErrorsException aException)
		{
			if (string.IsNullOrEmpty(aException.Filename))
				return aException.BareMessage;
			return string.Format("{0}{1}{2} ({3})", aException.BareMessage, Environment.NewLine, aException.Filename, aException.Line);
		}
		#endregion
	}
}
