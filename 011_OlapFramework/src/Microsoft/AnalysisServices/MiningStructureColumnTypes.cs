/*
 * Translates between OLE DB column types and the five mining structure column type names, and
 * lists those names. GetColumnType folds many OleDbType values into a few broad names, while
 * GetOleDbType picks one OleDbType per name. A round trip is therefore lossy: SmallInt becomes
 * Long, and Long maps back to Integer.
 */
namespace Microsoft.AnalysisServices {
    using System;
    using System.ComponentModel.Design;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using System.Data.OleDb;

    /// <summary>
    /// The names are constants so that the switch cases in GetOleDbType can match on them directly.
    /// </summary>
    public static class MiningStructureColumnTypes {
        public const string Boolean = "Boolean";
        public const string Date    = "Date";
        public const string Double  = "Double";
        public const string Long    = "Long";
        public const string Text    = "Text";

        /// <summary>
        /// Returns one of the five names. Integer kinds of any width or sign give Long; floating,
        /// currency, decimal and numeric kinds give Double; date and time kinds give Date; Boolean
        /// gives Boolean. Strings, binary, GUID, variant, interface pointers, Error and Empty give
        /// Text.
        /// </summary>
        public static string GetColumnType(OleDbType oleDbType) {
            switch (oleDbType) {
                case OleDbType.Empty:
                    return Text;

                case OleDbType.SmallInt:
                    return Long;

                case OleDbType.Integer:
                    return Long;

                case OleDbType.Single:
                    return Double;

                case OleDbType.Double:
                    return Double;

                case OleDbType.Currency:
                    return Double;

                case OleDbType.Date:
                    return Date;

                case OleDbType.BSTR:
                    return Text;

                case OleDbType.IDispatch:
                    return Text;

                case OleDbType.Error:
                    return Text;

                case OleDbType.Boolean:
                    return Boolean;

                case OleDbType.Variant:
                    return Text;

                case OleDbType.IUnknown:
                    return Text;

                case OleDbType.Decimal:
                    return Double;

                case OleDbType.TinyInt:
                    return Long;

                case OleDbType.UnsignedTinyInt:
                    return Long;

                case OleDbType.UnsignedSmallInt:
                    return Long;

                case OleDbType.UnsignedInt:
                    return Long;

                case OleDbType.BigInt:
                    return Long;

                case OleDbType.UnsignedBigInt:
                    return Long;

                case OleDbType.Filetime:
                    return Date;

                case OleDbType.Binary:
                    return Text;

                case OleDbType.Char:
                    return Text;

                case OleDbType.WChar:
                    return Text;

                case OleDbType.Numeric:
                    return Double;

                case OleDbType.DBDate:
                    return Date;

                case OleDbType.DBTime:
                    return Date;

                case OleDbType.DBTimeStamp:
                    return Date;

                case OleDbType.PropVariant:
                    return Text;

                case OleDbType.VarNumeric:
                    return Double;

                case OleDbType.Guid:
                    return Text;

                case OleDbType.VarChar:
                    return Text;

                case OleDbType.LongVarChar:
                    return Text;

                case OleDbType.VarWChar:
                    return Text;

                case OleDbType.LongVarWChar:
                    return Text;

                case OleDbType.VarBinary:
                    return Text;

                case OleDbType.LongVarBinary:
                    return Text;
            }

            // Any OleDbType value without a case, including a value outside the enum's members,
            // also falls back to Text, so the method never returns null.
            return Text;
        }

        /// <summary>
        /// Maps a name back to one OleDbType. For example, Currency becomes Double in
        /// GetColumnType, and Double maps here to OleDbType.Double, not to Currency.
        /// </summary>
        public static OleDbType GetOleDbType(string miningStructureColumnType) {
            // Matching is on exact string values, so "long" or a name with extra spaces matches no
            // case. A null string also reaches the fallback instead of throwing.
            switch (miningStructureColumnType) {
                case Text:
                    return OleDbType.WChar;

                case Long:
                    return OleDbType.Integer;

                case Boolean:
                    return OleDbType.Boolean;

                case Double:
                    return OleDbType.Double;

                case Date:
                    return OleDbType.Date;
            }

            // OleDbType.Error is the result for any unrecognized name, so callers must test for
            // it; no exception is thrown.
            return OleDbType.Error;
        }

        /// <summary>
        /// A new array is built on every read, so changing its elements does not affect later
        /// reads. The order is Text, Long, Boolean, Double, Date, the same order as the cases in
        /// GetOleDbType.
        /// </summary>
        public static string[] AllTypes { 
            get { 
                string[] allTypes = new string[5];

                allTypes[0] = Text;
                allTypes[1] = Long;
                allTypes[2] = Boolean;
                allTypes[3] = Double;
                allTypes[4] = Date;

                return allTypes;
            }
        }
    }
}
