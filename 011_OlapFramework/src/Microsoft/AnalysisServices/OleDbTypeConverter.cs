using System;
using System.Diagnostics.CodeAnalysis;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Provides methods for converting <see cref="OleDbType"/> values [used with ADO.NET OLE DB.NET API] 
    /// to and from <see cref="System.Type"/> values [used ADO.NET API in general].
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("85F0C29A-57F5-4866-8D61-3606BAEC8673")]
    public static class OleDbTypeConverter
    {
        /// <summary>
        /// Converts a <see cref="OleDbType"/> to a <see cref="System.Type"/>.
        /// </summary>
        /// <param name="oleDbType">The <see cref="OleDbType"/> to convert.</param>
        /// <returns>The converted <see cref="System.Type"/>, or <c>null</c> if the <paramref name="oleDbType"/> has no conversion.</returns>
        public static Type Convert(OleDbType oleDbType)
        {
            // Several OLE DB types share one CLR type, so this mapping is not one-to-one.
            // GetRestrictedOleDbType does not undo it; for example, Guid maps back to WChar, not
            // Guid.
            switch (oleDbType)
            {
                #region Fixed Length Types

                case OleDbType.SmallInt:
                    return typeof(Int16);

                case OleDbType.Integer:
                   return typeof(Int32);

                case OleDbType.Single:
                    return typeof(float);

                case OleDbType.Double:
                    return typeof(double);

                // [Documentation from MSDN 2003/07/11] A currency value ranging from -2^63 (-922,337,203,685,477.5808) to 2^63-1 (+922,337,203,685,477.5807) with an accuracy to a ten-thousandth of a monetary unit.
                case OleDbType.Currency:
                    return typeof(Decimal);

                // All four date kinds become DateTime. The reverse mapping always gives Date.
                case OleDbType.Date:
                case OleDbType.DBDate:
                case OleDbType.DBTimeStamp:
                case OleDbType.Filetime:
                    return typeof(DateTime);

                // All seven string kinds become String. The reverse mapping always gives WChar.
                case OleDbType.BSTR:
                case OleDbType.Char:
                case OleDbType.VarChar:
                case OleDbType.LongVarChar:
                case OleDbType.WChar:
                case OleDbType.VarWChar:
                case OleDbType.LongVarWChar:
                    return typeof(String);

                // IDispatch, Variant, IUnknown and PropVariant all map to Object. Object maps back
                // to WChar.
                case OleDbType.IDispatch:
                    return typeof(Object);
                    
                // The result is the Exception type itself, not an instance.
                case OleDbType.Error:
                    return typeof(Exception);

                case OleDbType.Boolean:
                    return typeof(Boolean);

                case OleDbType.Variant:
                    return typeof(Object);
                    
                case OleDbType.IUnknown:
                    return typeof(Object);

                // [Documentation from MSDN 2003/07/11] A basic decimal value ranging from -1.0 x 10^28-1 to 1.0 x 10^28-1 with an accuracy to ten-millionths of a monetary unit.
                case OleDbType.Decimal:
                case OleDbType.Numeric:
                case OleDbType.VarNumeric:
                    return typeof(Decimal);

                // TinyInt is signed, so it maps to SByte. UnsignedTinyInt maps to Byte.
                case OleDbType.TinyInt:
                    return typeof(SByte);

                case OleDbType.UnsignedTinyInt:
                    return typeof(Byte);

                case OleDbType.UnsignedSmallInt:
                    return typeof(UInt16);

                case OleDbType.UnsignedInt:
                    return typeof(UInt32);

                case OleDbType.BigInt:
                    return typeof(Int64);

                case OleDbType.UnsignedBigInt:
                    return typeof(UInt64);

                #endregion

                #region Variable Length Types

                // All binary kinds become Byte[]. The reverse mapping always gives Binary.
                case OleDbType.Binary:
                case OleDbType.VarBinary:
                case OleDbType.LongVarBinary:
                    return typeof(Byte[]);

                case OleDbType.Guid:
                    return typeof(Guid);

                // DBTime becomes TimeSpan, but TimeSpan maps back to WChar.
                case OleDbType.DBTime:
                    return typeof(TimeSpan);

                case OleDbType.PropVariant:
                    return typeof(Object);

                #endregion

                // Any type not listed, including Empty and the array and vector kinds, gives null,
                // so callers must check the result.
                default:
                    break;
            }

            return null;
        }
        /// <summary>
        /// Convert a specified <see cref="System.Type"/> to a restricted <see cref="OleDbType"/>.
        /// </summary>
        /// <param name="type">The specified <see cref="System.Type"/>.</param>
        /// <returns>The converted restricted <see cref="OleDbType"/>.</returns>
        /// <remarks>
        /// <para>This method can be used, for example when generating parameterized queries data adapter calls to SQL Server.</para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If the System.Type has no corresponding <see cref="OleDbType"/>.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        public static OleDbType GetRestrictedOleDbType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Types are compared for exact equality. A nullable type such as Int32? or a derived
            // type matches nothing and throws below.
            if (type == typeof(Byte[])) return OleDbType.Binary;
            else if (type == typeof(Boolean)) return OleDbType.Boolean;
            else if (type == typeof(String)) return OleDbType.WChar;
            else if (type == typeof(DateTime)) return OleDbType.Date;
            else if (type == typeof(Decimal)) return OleDbType.Double;
            else if (type == typeof(Double)) return OleDbType.Double;
            else if (type == typeof(Guid)) return OleDbType.WChar;
            else if (type == typeof(Object)) return OleDbType.WChar;
            else if (type == typeof(SByte)) return OleDbType.TinyInt;
            else if (type == typeof(Int16)) return OleDbType.SmallInt;
            else if (type == typeof(Int32)) return OleDbType.Integer;
            else if (type == typeof(Int64)) return OleDbType.BigInt;
            else if (type == typeof(Byte)) return OleDbType.UnsignedTinyInt;
            else if (type == typeof(UInt16)) return OleDbType.UnsignedSmallInt;
            else if (type == typeof(UInt32)) return OleDbType.UnsignedInt;
            else if (type == typeof(UInt64)) return OleDbType.UnsignedBigInt;
            else if (type == typeof(Single)) return OleDbType.Single;
            else if (type == typeof(TimeSpan)) return OleDbType.WChar;

            // Non documented cases
            else if (type == typeof(DateTimeOffset)) return OleDbType.Date;

            else throw new ArgumentOutOfRangeException("type", type, SR.SystemTypeHasNoRestrictedOleDbTypeEquivalent(type.Name));
        }

    }
}
