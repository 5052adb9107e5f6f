/*
 * Converts loosely typed values, such as cells from a server reply, into a requested CLR type.
 * Null and DBNull are handled first, then the exact strings "True"/"False" are mapped to 1/0 for
 * numeric targets and "1"/1 and "0"/0 to true/false for boolean targets, before
 * System.Convert.ChangeType does the real conversion. The generic overload delegates to the
 * Type-based one. Nullable targets are recognised by IsNullableType and converted to their
 * underlying type.
 */
using System;
using System.ComponentModel;

namespace TELREBEX.Client.Utils
{
    public class Converter
    {
        public static T Convert<T>(Object value)
        {
            Type type = typeof(T);
            // Null or DBNull gives default(T) without calling the Type overload, e.g. 0 for int
            // and null for int?. The boxed result is cast through dynamic so the conversion to T
            // happens at run time.
            return value == null || value == System.Convert.DBNull ? default(T) : (T)(dynamic)Convert(value, type);
        }

        public static Object Convert(Object value, Type type)
        {
            try
            {
                if (IsNullableType(type))
                {
                    if (value == null || value == System.Convert.DBNull)
                    {
                        return null;
                    }

                    // Only the exact, case-sensitive strings "True" and "False" are rewritten, so
                    // "True" for int? becomes 1 and then ChangeType(1, Int32) returns a boxed 1,
                    // while "true" reaches ChangeType unchanged.
                    if (type.Equals(typeof(int?)) || type.Equals(typeof(short?)) || type.Equals(typeof(long?)) || type.Equals(typeof(decimal?)))
                    {
                        if (value.Equals("True"))
                        {
                            value = 1;
                        }
                        else if (value.Equals("False"))
                        {
                            value = 0;
                        }
                    }
                    else if (type.Equals(typeof(bool?)))
                    {
                        // A boxed Int32 1 or the string "1" becomes true. A boxed Int64 1 does not
                        // match, because Int64.Equals returns false for an Int32 argument, and it
                        // goes to ChangeType as is.
                        if (value.Equals("1") || value.Equals(1))
                        {
                            value = true;
                        }
                        else if (value.Equals("0") || value.Equals(0))
                        {
                            value = false;
                        }
                    }

                    NullableConverter nc = new NullableConverter(type);

                    return System.Convert.ChangeType(value, nc.UnderlyingType);
                }
                else
                {
                    if (value == null || value == System.Convert.DBNull)
                    {
                        // Non-nullable value types get DBNull rather than null. DataRequest.Query
                        // stores this result directly into typed DataRow cells, and those cells
                        // accept DBNull.
                        return type.IsValueType ? System.Convert.DBNull : null;
                    }

                    if (type.Equals(typeof(int)) || type.Equals(typeof(short)) || type.Equals(typeof(long)) || type.Equals(typeof(decimal)))
                    {
                        if (value.Equals("True"))
                        {
                            value = 1;
                        }
                        else if (value.Equals("False"))
                        {
                            value = 0;
                        }
                    }
                    else if (type.Equals(typeof(bool)))
                    {
                        if (value.Equals("1") || value.Equals(1))
                        {
                            value = true;
                        }
                        else if (value.Equals("0") || value.Equals(0))
                        {
                            value = false;
                        }
                    }

                    return System.Convert.ChangeType(value, type);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static Boolean IsNullableType(Type theType)
        {
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }
    }
}
