/*
 * Holds the settings of an Analysis Services style connection string as typed fields and converts
 * between them and text. Parse splits a "name=value;..." string into a case-insensitive dictionary
 * and fills selected fields. ToString writes the fields back in a fixed order, then appends
 * AdditionalParameters whose names were not already written. Equals compares field by field, with
 * special handling for catalog and server version. GetHashCode mixes only fields that Equals
 * always requires to match, so equal instances hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace OlapFramework.Olap
{
    /// <summary>
    /// Equality and hashing ignore case for names, user names and extra parameters; passwords are
    /// compared exactly.
    /// </summary>
    [Serializable]
    public class ConnectionString
    {
        #region Constants

        /// <summary>
        /// Key names matched by Parse and written by ToString. The lookup dictionary is a
        /// StringDictionary, which treats keys case-insensitively, so the mixed-case names here
        /// still match input in any case. ToString emits them with the casing shown.
        /// </summary>
        private const string CS_CATALOG = "initial catalog";
        private const string CS_CONNECT_TO = "connectto";
        private const string CS_DATA_SOURCE = "data source";
        private const string CS_EFFECTIVE_USERNAME = "effectiveUserName";
        private const string CS_ENCRYPTION_PASSWORD = "encryption password";
        private const string CS_INTEGRATED_SECURITY = "integrated security";
        private const string CS_LCID = "localeidentifier";
        private const string CS_MDX_COMPATIBILITY = "MDX Compatibility";
        private const string CS_MDX_UNIQUE_NAME_STYLE = "MDX Unique Name Style";
        private const string CS_PASSWORD = "Password";
        private const string CS_PERSIST_SECURITY_INFO = "Persist Security Info";
        private const string CS_ROLES = "roles";
        private const string CS_SAFETY_OPTIONS = "Safety Options";
        private const string CS_SSPI = "sspi";
        private const string CS_USE_EXISTING_FILE = "UseExistingFile";
        private const string CS_USER_ID = "User Id";
        
        #endregion

        #region Private fields

        /// <summary>
        /// Extra name/value pairs that ToString appends after the typed fields. Parse never fills
        /// it, and Equals compares its keys and values ignoring case.
        /// </summary>
        private StringDictionary _AdditionalParameters;
        private string _Catalog;
        private string _ConnectTo;
        private string _DataSource;
        /// <summary>
        /// Parse does not set this. Equals is the only reader: asUnknown on either side matches any
        /// version, and as2005 on either side makes Catalog irrelevant.
        /// </summary>
        private ASServerVersion _DataSourceVersion;
        private string _EffectiveUserName;
        private string _EncryptionPassword;
        /// <summary>
        /// Must match in Equals before anything else is compared, and contributes 1 to the hash
        /// when false.
        /// </summary>
        private bool _IsForSecurity;
        /// <summary>
        /// Zero means unset: Parse leaves it 0 when the locale key is absent, and ToString writes
        /// it only when it is greater than zero.
        /// </summary>
        private int _LocaleID;
        /// <summary>
        /// For this and the other nullable settings, null means ToString omits the pair, and in
        /// Equals null matches only null.
        /// </summary>
        private int? _MDXCompatibility;
        /// <summary>
        /// Uses the same default that Parse applies when the key is missing. ToString always writes
        /// this value as its integer.
        /// </summary>
        private MDXUniqueNameStyle _MDXUniqueNameStyle = MDXUniqueNameStyle.unsKeyPath;
        private string _Password;
        private bool? _PersistSecurityInfo;
        private string _Roles;
        private int? _SafetyOptions;
        private string _UserName;
        private bool _UseSSPI;
        private bool? _UseExistingFile;

        #endregion

        #region Public properties

        public StringDictionary AdditionalParameters
        {
            get { return _AdditionalParameters; }
            set { _AdditionalParameters = value; }
        }

        public string Catalog
        {
            get { return _Catalog; }
            set { _Catalog = value; }
        }

        public string ConnectTo
        {
            get { return _ConnectTo; }
            set { _ConnectTo = value; }
        }

        public string DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        public ASServerVersion DataSourceVersion
        {
            get { return _DataSourceVersion; }
            set { _DataSourceVersion = value; }
        }

        public string EffectiveUserName
        {
            get { return _EffectiveUserName; }
            set { _EffectiveUserName = value; }
        }

        public string EncryptionPassword
        {
            get { return _EncryptionPassword; }
            set { _EncryptionPassword = value; }
        }

        public bool IsForSecurity
        {
            get { return _IsForSecurity; }
            set { _IsForSecurity = value; }
        }

        public int LocaleID
        {
            get { return _LocaleID; }
            set { _LocaleID = value; }
        }

        public int? MDXCompatibility
        {
            get { return _MDXCompatibility; }
            set { _MDXCompatibility = value; }
        }

        public MDXUniqueNameStyle MDXUniqueNameStyle
        {
            get { return _MDXUniqueNameStyle; }
            set { _MDXUniqueNameStyle = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public bool? PersistSecurityInfo
        {
            get { return _PersistSecurityInfo; }
            set { _PersistSecurityInfo = value; }
        }

        public string Roles
        {
            get { return _Roles; }
            set { _Roles = value; }
        }

        public int? SafetyOptions
        {
            get { return _SafetyOptions; }
            set { _SafetyOptions = value; }
        }

        public bool? UseExistingFile
        {
            get { return _UseExistingFile; }
            set { _UseExistingFile = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public bool UseSSPI
        {
            get { return _UseSSPI; }
            set { _UseSSPI = value; }
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// Trim removes every leading and trailing double quote, not just one pair, so "\"\"srv\""
        /// becomes srv. Quotes inside the value are kept.
        /// </summary>
        private static string DeQuote(string aString)
        {
            return aString.Trim( new char[] { '"' } );
        }

        /// <summary>
        /// A null input yields two quotes with nothing between them, because string concatenation
        /// treats null as empty. Inner quotes are left as they are.
        /// </summary>
        private static string Quote(string aString)
        {
            return "\"" + aString + "\"";
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The exact type test makes instances of any derived class unequal to this one. Null also
        /// returns false here, before the typed overload runs.
        /// </summary>
        public override bool Equals(object aObject)
        {
            if (aObject == null || aObject.GetType() != typeof(ConnectionString))
                return false;
            return Equals((ConnectionString)aObject);
        }

        /// <summary>
        /// Checks run in sequence and return false at the first mismatch. The argument is
        /// dereferenced immediately, so calling this overload directly with null throws instead of
        /// returning false.
        /// </summary>
        public bool Equals(ConnectionString aConnectionString)
        {
            if (IsForSecurity != aConnectionString.IsForSecurity)
                return false;
            // Null and empty AdditionalParameters count as the same. Otherwise both must be
            // non-null with equal counts, and each entry here must find a case-insensitive match
            // of both key and value on the other side; for example, {roles=Admin} matches
            // {ROLES=admin}.
            if ((AdditionalParameters == null || AdditionalParameters.Count == 0) && (aConnectionString.AdditionalParameters == null || aConnectionString.AdditionalParameters.Count == 0))
            { }
            else if (AdditionalParameters == null || aConnectionString.AdditionalParameters == null || aConnectionString.AdditionalParameters.Count != AdditionalParameters.Count)
                return false;
            else
                foreach (DictionaryEntry j in AdditionalParameters)
                {
                    // This linear scan runs once per entry, so the comparison grows with the
                    // square of the count. Because dictionary keys are unique and the counts are
                    // equal, checking in one direction covers both.
                    var vEqual = false;
                    foreach (DictionaryEntry i in aConnectionString.AdditionalParameters)
                        if (string.Equals((string)i.Key,(string)j.Key,StringComparison.OrdinalIgnoreCase) && string.Equals((string)i.Value,(string)j.Value,StringComparison.OrdinalIgnoreCase))
                        {
                            vEqual = true;
                            break;
                        }
                    if (!vEqual)
                        return false;
                }
            // Catalog counts only when neither side is as2005, and an asUnknown version matches
            // any version. Every later field must match, with strings other than passwords
            // compared ignoring case.
            if (string.Equals(aConnectionString._DataSource,_DataSource,StringComparison.OrdinalIgnoreCase))
                if (aConnectionString._DataSourceVersion == _DataSourceVersion || aConnectionString.DataSourceVersion == ASServerVersion.asUnknown || _DataSourceVersion == ASServerVersion.asUnknown)
                    if (aConnectionString._DataSourceVersion == ASServerVersion.as2005 || _DataSourceVersion == ASServerVersion.as2005 || string.Equals(aConnectionString._Catalog, _Catalog, StringComparison.OrdinalIgnoreCase))
                        if (string.Equals(aConnectionString._ConnectTo, _ConnectTo, StringComparison.OrdinalIgnoreCase))
                            if (aConnectionString._LocaleID == _LocaleID)
                                if (string.Equals(aConnectionString._Roles, _Roles, StringComparison.OrdinalIgnoreCase) && string.Equals(aConnectionString._EffectiveUserName, _EffectiveUserName, StringComparison.OrdinalIgnoreCase))
                                    if (string.Equals(aConnectionString._UserName,_UserName,StringComparison.OrdinalIgnoreCase) && string.Equals(aConnectionString._Password, _Password, StringComparison.Ordinal) && string.Equals(aConnectionString._EncryptionPassword, _EncryptionPassword, StringComparison.Ordinal))
                                        if (aConnectionString._UseSSPI.Equals(_UseSSPI) && aConnectionString._UseExistingFile.Equals(_UseExistingFile))
                                            if (aConnectionString._MDXCompatibility.Equals(_MDXCompatibility) && aConnectionString._MDXUniqueNameStyle.Equals(_MDXUniqueNameStyle))
                                                if (aConnectionString._SafetyOptions.Equals(_SafetyOptions))
                                                    return aConnectionString._PersistSecurityInfo.Equals(_PersistSecurityInfo);
            // Reached when any link of the nested chain fails, including when the data sources
            // differ.
            return false;
        }

        /// <summary>
        /// XORs the fields that Equals compares unconditionally. Catalog and DataSourceVersion are
        /// left out because Equals can treat differing values as equal, such as different catalogs
        /// on an as2005 source. AdditionalParameters are not hashed either.
        /// </summary>
        public override int GetHashCode()
        {
            // Strings are lowercased before hashing so that values Equals matches ignoring case
            // produce the same code. A null field contributes 0.
            var rHashCode = _DataSource == null ? 0 : _DataSource.ToLower().GetHashCode();
            rHashCode ^= _ConnectTo == null ? 0 : _ConnectTo.ToLower().GetHashCode();
            rHashCode ^= _LocaleID.GetHashCode();
            rHashCode ^= _Roles == null ? 0 : _Roles.ToLower().GetHashCode();
            rHashCode ^= _EffectiveUserName == null ? 0 : _EffectiveUserName.ToLower().GetHashCode();
            rHashCode ^= _UserName == null ? 0 : _UserName.ToLower().GetHashCode();
            // Equals compares the password exactly, yet hashing its lowercase form stays
            // consistent, because identical passwords have identical lowercase forms.
            rHashCode ^= _Password == null ? 0 : _Password.ToLower().GetHashCode();
            rHashCode ^= _EncryptionPassword == null ? 0 : _EncryptionPassword.ToLower().GetHashCode();
            rHashCode ^= _UseSSPI.GetHashCode();
            rHashCode ^= _UseExistingFile == null ? 0 : _UseExistingFile.Value.GetHashCode();
            rHashCode ^= _MDXCompatibility == null ? 0 : _MDXCompatibility.Value;
            rHashCode ^= ((int)_MDXUniqueNameStyle);
            rHashCode ^= _SafetyOptions == null ? 0 : _SafetyOptions.Value;
            rHashCode ^= _PersistSecurityInfo == null ? 0 : _PersistSecurityInfo.Value.GetHashCode();
            // Unlike the bool settings above, this adds 1 for false and 0 for true.
            rHashCode ^= _IsForSecurity ? 0 : 1;
            return rHashCode;
        }

        /// <summary>
        /// Reads only data source, catalog, roles, connectto, effectiveUserName, locale, unique
        /// name style, integrated security, user id and password. Every other key in the text is
        /// dropped, and the remaining properties keep their defaults.
        /// </summary>
        public static ConnectionString Parse(string aString)
        {
            var vCS = new ConnectionString();
            string[] vNames;
            string[] vValues;
            // The helper receives ";" as the separator between pairs and "=" as the separator
            // between name and value. It returns parallel name and value arrays.
            FrameworkBase.Utils.StringUtils.NVDS_ToNamesAndValues(aString,";","=", out vNames, out vValues);
            var vDictionary = new StringDictionary();
            // StringDictionary.Add throws ArgumentException when the key is already present, and
            // names that differ only by case collide. Repeating a name in the text therefore makes
            // Parse fail.
            for (var vIndex = vNames.Length - 1; vIndex >= 0; vIndex--)
                vDictionary.Add(vNames[vIndex].ToLower(), vValues[vIndex]);
            // Only the data source is de-quoted. The catalog and the other values are kept exactly
            // as given.
            vCS.DataSource = vDictionary.ContainsKey(CS_DATA_SOURCE) ? DeQuote(vDictionary[CS_DATA_SOURCE]) : null;
            vCS.Catalog = vDictionary.ContainsKey(CS_CATALOG) ? vDictionary[CS_CATALOG] : null;
            vCS.Roles = vDictionary.ContainsKey(CS_ROLES) ? vDictionary[CS_ROLES] : null;
            vCS.ConnectTo = vDictionary.ContainsKey(CS_CONNECT_TO) ? vDictionary[CS_CONNECT_TO] : null;
            vCS.EffectiveUserName = vDictionary.ContainsKey(CS_EFFECTIVE_USERNAME) ? vDictionary[CS_EFFECTIVE_USERNAME] : null;
            // int.Parse throws on a non-numeric locale value. An absent key gives 0, which
            // ToString then leaves out.
            vCS.LocaleID = vDictionary.ContainsKey(CS_LCID) ? int.Parse(vDictionary[CS_LCID], CultureInfo.InvariantCulture) : 0;
            // The number is cast to the enum with no range check.
            vCS.MDXUniqueNameStyle = vDictionary.ContainsKey(CS_MDX_UNIQUE_NAME_STYLE) ? (MDXUniqueNameStyle)int.Parse(vDictionary[CS_MDX_UNIQUE_NAME_STYLE], CultureInfo.InvariantCulture) : MDXUniqueNameStyle.unsKeyPath;
            // The assignment inside the condition sets UseSSPI. Integrated security counts only
            // when its lowercased value equals "sspi"; in that case user id and password are
            // ignored and set to null. For "integrated security=SSPI;user id=x", UserName ends up
            // null.
            if (vCS.UseSSPI = vDictionary.ContainsKey(CS_INTEGRATED_SECURITY) && vDictionary[CS_INTEGRATED_SECURITY].ToLower() == CS_SSPI)
                vCS.UserName = vCS.Password = null;
            else
            {
                vCS.UserName = vDictionary.ContainsKey(CS_USER_ID) ? vDictionary[CS_USER_ID] : null;
                vCS.Password = vDictionary.ContainsKey(CS_PASSWORD) ? vDictionary[CS_PASSWORD] : null;
            }
            return vCS;
        }

        /// <summary>
        /// Builds "name=value;" pairs and removes the final ";" at the end. rExclude collects the
        /// lowercased names already written, so AdditionalParameters cannot add them a second time.
        /// </summary>
        public override string ToString()
        {
            var rExclude = new List<string>();
            var vSB = new StringBuilder();
            var vFormat = "{0}={1};";
            var vNameLower = CS_DATA_SOURCE;
            // The data source pair is always written and quoted, so the builder is never empty
            // when the trailing separator is removed. A null source gives data source="".
            vSB.Append(string.Format(vFormat, vNameLower, Quote(_DataSource)));
            rExclude.Add(CS_DATA_SOURCE.ToLower());
            if (!string.IsNullOrEmpty(_Catalog))
            {
                vNameLower = CS_CATALOG;
                vSB.Append(string.Format(vFormat, vNameLower, _Catalog));
                rExclude.Add(CS_CATALOG.ToLower());
            }
            if (!string.IsNullOrEmpty(_Roles))
            {
                vSB.Append(string.Format(vFormat, CS_ROLES, _Roles));
                rExclude.Add(CS_ROLES.ToLower());
            }
            if (!string.IsNullOrEmpty(_EffectiveUserName))
            {
                vSB.Append(string.Format(vFormat, CS_EFFECTIVE_USERNAME, _EffectiveUserName));
                rExclude.Add(CS_EFFECTIVE_USERNAME.ToLower());
            }
            if (!string.IsNullOrEmpty(_ConnectTo))
            {
                vSB.Append(string.Format(vFormat, CS_CONNECT_TO, _ConnectTo));
                rExclude.Add(CS_CONNECT_TO.ToLower());
            }
            // Both zero and negative locales are omitted.
            if (_LocaleID > 0)
            {
                vSB.Append(string.Format(vFormat, CS_LCID, _LocaleID.ToString(CultureInfo.InvariantCulture)));
                rExclude.Add(CS_LCID.ToLower());
            }
            // With SSPI the credentials are not written at all. This mirrors Parse, which discards
            // them when it sees sspi.
            if (_UseSSPI)
            {
                vSB.Append(string.Format(vFormat, CS_INTEGRATED_SECURITY, CS_SSPI));
                rExclude.Add(CS_INTEGRATED_SECURITY.ToLower());
            }
            else
            {
                if (!string.IsNullOrEmpty(_UserName))
                {
                    vSB.Append(string.Format(vFormat, CS_USER_ID, _UserName));
                    rExclude.Add(CS_USER_ID.ToLower());
                }
                // Unlike the user name, an empty password is still written, as "Password=;". Only
                // null omits it.
                if (_Password != null)
                {
                    vSB.Append(string.Format(vFormat, CS_PASSWORD, _Password));
                    rExclude.Add(CS_PASSWORD.ToLower());
                }
            }
            if (!string.IsNullOrEmpty(_EncryptionPassword))
            {
                vSB.Append(string.Format(vFormat, CS_ENCRYPTION_PASSWORD, _EncryptionPassword));
                rExclude.Add(CS_ENCRYPTION_PASSWORD.ToLower());
            }
            if (_UseExistingFile != null)
            {
                vSB.Append(string.Format(vFormat, CS_USE_EXISTING_FILE, _UseExistingFile.Value.ToString().ToLower()));
                rExclude.Add(CS_USE_EXISTING_FILE.ToLower());
            }
            // Always written, even when it holds the default value, and its name is not added to
            // rExclude.
            vSB.Append(string.Format(vFormat, CS_MDX_UNIQUE_NAME_STYLE, (int)_MDXUniqueNameStyle));
            // Additional entries come after the typed fields and are skipped when their name was
            // already written. For example, an extra "initial catalog" entry is dropped when
            // Catalog is non-empty.
            if (_AdditionalParameters != null)
                foreach (DictionaryEntry vEntry in _AdditionalParameters)
                {
                    if (!rExclude.Contains(((string)vEntry.Key).ToLower()))
                    {
                        vSB.Append(string.Format(vFormat, vEntry.Key, vEntry.Value));
                        rExclude.Add(((string)vEntry.Key).ToLower());
                    }
                }
            // These three settings are checked against rExclude, so a matching
            // AdditionalParameters entry, written earlier, takes precedence over the typed value.
            // For example, an extra "safety options=2" with SafetyOptions set to 1 yields only
            // "safety options=2".
            if (_MDXCompatibility != null && !rExclude.Contains(CS_MDX_COMPATIBILITY.ToLower()))
            {
                vSB.Append(string.Format(vFormat, CS_MDX_COMPATIBILITY, _MDXCompatibility));
                rExclude.Add(CS_MDX_COMPATIBILITY.ToLower());
            }
            if (_SafetyOptions != null && !rExclude.Contains(CS_SAFETY_OPTIONS.ToLower()))
            {
                vSB.Append(string.Format(vFormat, CS_SAFETY_OPTIONS, _SafetyOptions));
                rExclude.Add(CS_SAFETY_OPTIONS.ToLower());
            }
            if (_PersistSecurityInfo != null && !rExclude.Contains(CS_PERSIST_SECURITY_INFO.ToLower()))
            {
                // A nullable bool's ToString gives "True" or "False", which is lowercased here to
                // true or false.
                vSB.Append(string.Format(vFormat, CS_PERSIST_SECURITY_INFO, _PersistSecurityInfo.ToString().ToLower()));
                rExclude.Add(CS_PERSIST_SECURITY_INFO.ToLower());
            }
            // Removes the trailing ";" left by the last pair.
            vSB.Remove(vSB.Length - 1, 1);
            return vSB.ToString();
        }

        #endregion
    }
}
