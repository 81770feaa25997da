/*
 * Static helpers behind the calculation classes: copying array contents between arrays of
 * different size, comparing codes without regard to case, and looking up tax rates and currency
 * rows through a raw SqlConnection. GetUmsatzSteuer and IsFremdwaehrung chain into GetWaehrung,
 * which builds the WaehrungCalculate whose rounding settings the other classes use. The lookup
 * methods open a closed connection themselves and leave it open afterwards.
 */
using System;
using System.Data.SqlClient;

namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    static class SageHelper
    {
        /// <summary>
        /// Copies as much of arySrc into aryDest as fits and returns aryDest; a null or empty
        /// source returns aryDest untouched. Both arrays need the same rank and, apart from the
        /// last dimension, the same upper bounds, otherwise an exception is thrown.
        /// </summary>
        internal static Array CopyArray(Array arySrc, Array aryDest)
        {
            Array result;
            if (arySrc == null)
            {
                result = aryDest;
            }
            else
            {
                int num = arySrc.Length;
                if (num == 0)
                {
                    result = aryDest;
                }
                else
                {
                    if (aryDest.Rank != arySrc.Rank)
                    {
                        throw new Exception("Invalid Rank");
                    }
                    int num2 = aryDest.Rank - 2;
                    int num3 = 0;
                    while (num3 <= num2)
                    {
                        if (aryDest.GetUpperBound(num3) != arySrc.GetUpperBound(num3))
                        {
                            throw new Exception("Array Type Missmatch");
                        }
                        num3++;
                    }
                    if (num > aryDest.Length)
                    {
                        num = aryDest.Length;
                    }
                    // With several dimensions the copy runs row by row along the last dimension
                    // and takes the shorter row length. Example: a 2x3 source copied into a 2x5
                    // target moves 3 elements from offsets 0 and 3 to offsets 0 and 5.
                    if (arySrc.Rank > 1)
                    {
                        int rank = arySrc.Rank;
                        int length = arySrc.GetLength(rank - 1);
                        int length2 = aryDest.GetLength(rank - 1);
                        if (length2 == 0)
                        {
                            return aryDest;
                        }
                        int num4 = Math.Min(length, length2);
                        int num5 = (checked(arySrc.Length / length) - 1);
                        int num6 = 0;
                        while (num6 <= num5)
                        {
                            checked
                            {
                                Array.Copy(arySrc, num6 * length, aryDest, num6 * length2, num4);
                            }
                            num6++;
                        }
                    }
                    else
                    {
                        // With one dimension the count was capped to the target length above, so a
                        // longer source is cut off.
                        Array.Copy(arySrc, aryDest, num);
                    }
                    result = aryDest;
                }
            }
            return result;
        }

        /// <summary>
        /// Ordinal and case-insensitive, so eur matches EUR, and two nulls count as equal.
        /// </summary>
        internal static bool EqualsIgnCase(string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The own currency is always looked up as the EUR row.
        /// </summary>
        internal static WaehrungCalculate GetEigenwaehrung(SqlConnection conn)
        {
            return GetWaehrung(conn, "EUR");
        }

        /// <summary>
        /// Returns null when no row matches, and also when belegSteuerSteuercode is 0, because a
        /// zero Steuercode is treated as not found. Only Steuersatz is taken from the row, and the
        /// attached currency may itself be null if wkz has no row.
        /// </summary>
        internal static UmsatzsteuerCalculate GetUmsatzSteuer(SqlConnection conn, short belegSteuerSteuercode, string wkz)
        {
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            var umsatzsteuerCalculate = new UmsatzsteuerCalculate();
            const string sql = @"select top 1 * from KHKSteuertabelle where Steuercode = @Steuercode";
            using (var navigationCmd = conn.CreateCommand())
            {
                navigationCmd.CommandText = sql;
                navigationCmd.CommandTimeout = 15;
                navigationCmd.CommandType = System.Data.CommandType.Text;
                navigationCmd.Parameters.Add("@Steuercode", System.Data.SqlDbType.SmallInt);
                navigationCmd.Parameters["@Steuercode"].Value = belegSteuerSteuercode;
                using (var sqlDataReader = navigationCmd.ExecuteReader())
                {
                    if (sqlDataReader.Read())
                    {
                        umsatzsteuerCalculate.Steuercode = belegSteuerSteuercode;
                        umsatzsteuerCalculate.Steuersatz = sqlDataReader.GetDecimal(sqlDataReader.GetOrdinal("Steuersatz"));
                    }
                }
            }
            if (umsatzsteuerCalculate.Steuercode != 0)
            {
                umsatzsteuerCalculate.WaehrungCalculate = GetWaehrung(conn, wkz);
                return umsatzsteuerCalculate;
            }
            return null;
        }

        /// <summary>
        /// Umrechnung stays 0.0 when its column is NULL. Nks becomes Nachkommastellen and Rundung
        /// becomes the cash rounding unit. Returns null when wkz has no row.
        /// </summary>
        internal static WaehrungCalculate GetWaehrung(SqlConnection conn, string wkz)
        {
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            const string sql = @"select top 1 * from KHKWaehrungen where WKz = @Wkz";
            using (var navigationCmd = conn.CreateCommand())
            {
                navigationCmd.CommandText = sql;
                navigationCmd.CommandTimeout = 15;
                navigationCmd.CommandType = System.Data.CommandType.Text;
                navigationCmd.Parameters.Add("@Wkz", System.Data.SqlDbType.VarChar);
                navigationCmd.Parameters["@Wkz"].Value = wkz;
                using (var sqlDataReader = navigationCmd.ExecuteReader())
                {
                    if (sqlDataReader.Read())
                    {
                        var waehrungCalculate = new WaehrungCalculate();
                        if (!sqlDataReader.IsDBNull(sqlDataReader.GetOrdinal("Umrechnung")))
                            waehrungCalculate.Umrechnung = sqlDataReader.GetFloat(sqlDataReader.GetOrdinal("Umrechnung"));
                        waehrungCalculate.Wkz = wkz;
                        waehrungCalculate.Nachkommastellen = sqlDataReader.GetInt16(sqlDataReader.GetOrdinal("Nks"));
                        waehrungCalculate.Rundung = sqlDataReader.GetDecimal(sqlDataReader.GetOrdinal("Rundung"));
                        return waehrungCalculate;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Empty, null and * count as no foreign currency. Any other code is compared with EUR,
        /// which costs one database query per call.
        /// </summary>
        internal static bool IsFremdwaehrung(SqlConnection conn, string wkz)
        {
            return !string.IsNullOrEmpty(wkz) && wkz != "*" && !EqualsIgnCase(wkz, GetEigenwaehrung(conn).Wkz);
        }

        /// <summary>
        /// A null format and a null provider give the general format of the current culture.
        /// </summary>
        internal static string ToString(int value)
        {
            return value.ToString(null, null);
        }
    }

    static class SageConversion
    {
        internal static string ToString(int value)
        {
            return value.ToString(null, null);
        }
    }
}
