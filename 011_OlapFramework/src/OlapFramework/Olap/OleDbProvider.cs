/*
 * Describes the installed OLE DB providers for Analysis Services and chooses the one to use. At
 * type initialization, two static providers are built by Create, which returns null when its DLL
 * file is missing, so either can be absent. The CurrentProviderSet overloads map a server major
 * version or a provider name onto one of these, and CurrentProvider falls back to NewestProvider
 * until one is chosen. ProviderNameGet is separate: it maps a server version to a provider name
 * without checking installation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace OlapFramework.Olap
{
    [Serializable]
    public class OleDbProvider
    {
        /// <summary>
        /// MSOLAP and MSOLAP4 hold the same value, so a name matching one matches both; MSOLAP2 is
        /// the only distinct alternative.
        /// </summary>
        public const string MSOLAP = "MSOLAP.4";
        public const string MSOLAP2 = "MSOLAP.2";
        public const string MSOLAP4 = "MSOLAP.4";

        /// <summary>
        /// Each field is evaluated once, when the type initializes; because Create yields null when
        /// the DLL is absent, every reader below null-checks these fields.
        /// </summary>
        public static readonly OleDbProvider OLEDB_PROVIDER_9 = Create(new Version(9, 0), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"System\Ole DB\msmdlocal.dll"), MSOLAP2);
        public static readonly OleDbProvider OLEDB_PROVIDER_10 = Create(new Version(10, 0), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Microsoft Analysis Services\AS OLEDB\10\msmdlocal.dll"), MSOLAP4);

        /// <summary>
        /// Shared by all callers and null until a CurrentProviderSet overload assigns it; it can
        /// also be set to a null provider field.
        /// </summary>
        private static OleDbProvider _CurrentProvider = null;

        private string _DllPath;
        private string _Name;
        private Version _Version;

        public OleDbProvider()
        { }

        public static OleDbProvider Create(Version aVersion, string aDllPath, string aName)
        {
            if (File.Exists(aDllPath))
            {
                OleDbProvider provider = new OleDbProvider();
                provider._Version = aVersion;
                provider._DllPath = aDllPath;
                provider._Name = aName;

                return provider;
            }

            return null;
        }

        public static void CurrentProviderSet(Version aServerVersion)
        {
            CurrentProviderSet(aServerVersion.Major);
        }

        /// <summary>
        /// Majors 8 and 9 both select provider 9, and 10 selects provider 10; any other major, e.g.
        /// 11, leaves the previous choice untouched.
        /// </summary>
        public static void CurrentProviderSet(int aServerVersionMajor)
        {
            switch (aServerVersionMajor)
            {
                case 8: _CurrentProvider = OLEDB_PROVIDER_9; break;
                case 9: _CurrentProvider = OLEDB_PROVIDER_9; break;
                case 10: _CurrentProvider = OLEDB_PROVIDER_10; break;
            }

        }

        /// <summary>
        /// A null or unrecognized name leaves the current provider unchanged.
        /// </summary>
        public static void CurrentProviderSet(string aName)
        {
            if (aName != null)
            {
                if (aName == MSOLAP2)
                    _CurrentProvider = OLEDB_PROVIDER_9;
                else if (aName == MSOLAP4)
                    _CurrentProvider = OLEDB_PROVIDER_10;
            }
        }

        /// <summary>
        /// Keys are the major versions, 9 and 10, and only providers whose DLL was found are added,
        /// so the result can be empty.
        /// </summary>
        public static KeyValueCollectionEx InstalledProvidersGet()
        {
            KeyValueCollectionEx aValue = new KeyValueCollectionEx();

            if (OLEDB_PROVIDER_9 != null) aValue.Add(OLEDB_PROVIDER_9.Version.Major, OLEDB_PROVIDER_9);
            if (OLEDB_PROVIDER_10 != null) aValue.Add(OLEDB_PROVIDER_10.Version.Major, OLEDB_PROVIDER_10);

            return aValue;
        }

        /// <summary>
        /// Only as2000 gets MSOLAP.2; as2005 and every other value get MSOLAP.4.
        /// </summary>
        public static string ProviderNameGet(ASServerVersion aASServerVersion)
        {
            switch (aASServerVersion)
            {
                case ASServerVersion.as2000: return MSOLAP2;
                case ASServerVersion.as2005: return MSOLAP4;
                default: return MSOLAP4;
            }
        }

        public string Caption
        {
            get
            {
                // ToString(2) keeps major and minor only, so provider 10 passes "10.0" into the
                // resource format string.
                return ResourceUtils.StringFormat(typeof(OleDbProvider).Assembly, "OleDbProvider_Caption", new Object[] { Version.ToString(2) });
            }
        }

        public string DllPath
        {
            get { return _DllPath; }
            set { _DllPath = value; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public Version Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public static OleDbProvider CurrentProvider
        {
            get { return _CurrentProvider != null ? _CurrentProvider : NewestProvider; }
        }

        public static OleDbProvider NewestProvider
        {
            // Prefers provider 10 over 9 and returns null when neither DLL exists.
            get { return OLEDB_PROVIDER_10 != null ? OLEDB_PROVIDER_10 : OLEDB_PROVIDER_9; }
        }
    }
}
