/*
 * Pins down Converter.Convert case by case. Missing values give null for nullable targets and for
 * string, and DBNull or a default otherwise. Nullable targets convert through their underlying
 * type. "True"/"False" map to 1/0, "1"/"0" map to booleans, and text that cannot be converted
 * throws FormatException.
 */
using System;
using TELREBEX.Client.Utils;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Utils/Converter.cs: how the client turns the backend's cell values into typed values.
    /// Without a rule, a value falls to Convert.ChangeType, and a failed change throws.
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void NullableTypesGiveNullForMissingValues()
        {
            Assert.Null(Converter.Convert<int?>(null));
            Assert.Null(Converter.Convert<decimal?>(DBNull.Value));
        }

        [Fact]
        public void OtherTypesGiveDbNullOrNullForMissingValues()
        {
            // Through the Type overload, a null for int comes back as DBNull.Value, while the
            // generic call below turns DBNull into 0.
            Assert.Equal(DBNull.Value, Converter.Convert(null, typeof(int)));
            Assert.Null(Converter.Convert<string>(DBNull.Value));
            Assert.Equal(0, Converter.Convert<int>(DBNull.Value));
        }

        [Fact]
        public void NullableTypesConvertToTheirUnderlyingType()
        {
            Assert.Equal(12, Converter.Convert<int?>("12"));
        }

        [Fact]
        public void BooleanTextBecomesNumber()
        {
            Assert.Equal(1, Converter.Convert<int?>("True"));
            // IsType proves that a long? target yields a boxed long, its underlying type.
            Assert.Equal(0L, Assert.IsType<long>(Converter.Convert("False", typeof(long?))));
            Assert.Equal(1, Converter.Convert<int>("True"));
            Assert.Equal(0L, Assert.IsType<long>(Converter.Convert("False", typeof(long))));
        }

        [Fact]
        public void NumberTextBecomesBoolean()
        {
            Assert.True(Converter.Convert<bool?>("1"));
            Assert.False(Converter.Convert<bool?>("0"));
            Assert.True(Converter.Convert<bool>("1"));
            Assert.False(Converter.Convert<bool>("0"));
        }

        [Fact]
        public void UnconvertibleValueThrows()
        {
            // No boolean or number rule matches "abc", so the change to int fails and the
            // FormatException escapes instead of becoming null.
            Assert.Throws<FormatException>(() => Converter.Convert("abc", typeof(int?)));
        }
    }
}
