using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using FrameworkBase.Business.Attributes;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Localised strings of an assembly: the string table "&lt;DefaultNamespace&gt;.Strings" (custom,
	/// product-specific texts in "&lt;DefaultNamespace&gt;.StringsCustom"), where DefaultNamespace is
	/// the assembly's DefaultNamespaceAttribute or else its name. An enum value's key is
	/// Enum_&lt;EnumType&gt;_&lt;member&gt;. A missing key gives the key itself (the member name for an enum).
	/// </summary>
	public static class ResourceUtils
	{
		#region Private Members
		private const string STRINGS = "Strings";
		private const string STRINGS_CUSTOM = "StringsCustom";
		private static readonly Dictionary<string, ResourceManager> _Managers = new Dictionary<string, ResourceManager>();
		#endregion

		#region Private Methods
		private static ResourceManager ResourceManagerGet(Assembly aAssembly, string aTableName)
		{
			DefaultNamespaceAttribute vAttribute = SystemUtils.DefaultNamespaceAttributeGet(aAssembly);
			string vBaseName = (vAttribute != null ? vAttribute.DefaultNamespaceSufix : aAssembly.GetName().Name + ".") + aTableName;
			lock (_Managers)
			{
				ResourceManager vManager;
				if (!_Managers.TryGetValue(vBaseName, out vManager))
					_Managers.Add(vBaseName, vManager = Array.IndexOf(aAssembly.GetManifestResourceNames(), vBaseName + ".resources") < 0 ? null : new ResourceManager(vBaseName, aAssembly));
				return vManager;
			}
		}

		private static string Lookup(Assembly aAssembly, string aTableName, string aResourceID, CultureInfo aCulture)
		{
			ResourceManager vManager = aAssembly == null || aResourceID == null ? null : ResourceManagerGet(aAssembly, aTableName);
			return vManager == null ? null : vManager.GetString(aResourceID, aCulture ?? FrameworkBaseDefs.CurrentUICulture);
		}

		private static string EnumResourceIDGet(object aValue)
		{
			return aValue is Enum ? "Enum_" + aValue.GetType().Name + "_" + aValue : aValue.ToString();
		}
		#endregion

		#region Public Methods
		/// <summary>The string <paramref name="aResourceID"/> of the assembly's string table, or the ID itself when missing.</summary>
		public static string StringGet(string aResourceID, Assembly aAssembly)
		{
			return Lookup(aAssembly, STRINGS, aResourceID, null) ?? aResourceID;
		}

		/// <summary>The string <paramref name="aResourceID"/> of the assembly's string table in the given culture, or the ID itself when missing.</summary>
		public static string StringGet(string aResourceID, Assembly aAssembly, CultureInfo aCulture)
		{
			return Lookup(aAssembly, STRINGS, aResourceID, aCulture) ?? aResourceID;
		}

		/// <summary>The string <paramref name="aResourceID"/> of the calling assembly.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string StringGet(string aResourceID)
		{
			return StringGet(aResourceID, Assembly.GetCallingAssembly());
		}

		/// <summary>The label of an enum value (key Enum_&lt;Type&gt;_&lt;member&gt;) from the assembly, or the member name.</summary>
		public static string StringGet(object aValue, Assembly aAssembly)
		{
			return Lookup(aAssembly, STRINGS, EnumResourceIDGet(aValue), null) ?? aValue.ToString();
		}

		/// <summary>The label of an enum value from the assembly that declares the enum.</summary>
		public static string StringGet(object aValue)
		{
			return StringGet(aValue, aValue.GetType().Assembly);
		}

		/// <summary>string.Format of the string <paramref name="aResourceID"/> with the arguments.</summary>
		public static string StringFormat(Assembly aAssembly, string aResourceID, params object[] aArgs)
		{
			return string.Format(FrameworkBaseDefs.CurrentCulture, StringGet(aResourceID, aAssembly), aArgs);
		}

		/// <summary>
		/// The custom string <paramref name="aResourceID"/> (table StringsCustom, else Strings) passed
		/// through the <see cref="EventCustomStringFormat"/> handlers; the ID itself when missing.
		/// </summary>
		public static string CustomStringGet(string aResourceID, Assembly aAssembly, CultureInfo aCulture = null)
		{
			string vText = Lookup(aAssembly, STRINGS_CUSTOM, aResourceID, aCulture) ?? Lookup(aAssembly, STRINGS, aResourceID, aCulture) ?? aResourceID;
			EventCustomStringFormat vHandlers = EventCustomStringFormat;
			if (vHandlers != null)
				foreach (EventCustomStringFormat vHandler in vHandlers.GetInvocationList())
					vText = vHandler(vText);
			return vText;
		}

		public static string CustomStringFormat(Assembly aAssembly, string aResourceID, params object[] aArgs)
		{
			return string.Format(FrameworkBaseDefs.CurrentCulture, CustomStringGet(aResourceID, aAssembly), aArgs);
		}
		#endregion

		#region Events
		/// <summary>Handlers that give custom strings their final text.</summary>
		public static event EventCustomStringFormat EventCustomStringFormat;
		#endregion
	}
}
