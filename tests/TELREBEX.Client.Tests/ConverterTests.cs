using System;
using TELREBEX.Client.Utils;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Utils/Converter.cs: how the client turns the backend's cell values into typed values.
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void NullableTypesGiveNullForMissingValues()
        {
            Assert.Null(Converter.Convert<int?>(null));
            Assert.Null(Converter.Convert<decimal?>(DBNull.Value));
            Assert.Null(Converter.Convert<string>(DBNull.Value));
        }

        [Fact]
        public void BooleanTextBecomesNumberAndNumberBecomesBoolean()
        {
            Assert.Equal(1, Converter.Convert<int?>("True"));
            Assert.Equal(0, Converter.Convert<int>("False"));
            Assert.True(Converter.Convert<bool?>("1"));
            Assert.False(Converter.Convert<bool>(0));
        }

        [Fact]
        public void NumbersAndTextConvertAcrossTypes()
        {
            Assert.Equal(12.5m, Converter.Convert<decimal?>("12.5"));
            Assert.Equal(42L, Converter.Convert<long>(42));
            Assert.Equal("7", Converter.Convert<string>(7L));
        }

        [Fact]
        public void NonNullableValueTypeGivesDbNullForMissingValue()
        {
            Assert.Equal(DBNull.Value, Converter.Convert(null, typeof(int)));
        }

        [Fact]
        public void UnconvertibleValueGivesZero()
        {
            Assert.Equal(0, Converter.Convert("abc", typeof(int?)));
        }
    }
}
