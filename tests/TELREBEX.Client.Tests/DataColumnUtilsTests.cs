using System.Data;
using TELREBEX.Client.Utils;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Utils/DataColumnUtils.cs: every list with tick boxes adds IsSelectedDefaultFalse to its table.
    /// </summary>
    public class DataColumnUtilsTests
    {
        [Fact]
        public void EachTableGetsAnIsSelectedColumnThatStartsFalse()
        {
            DataTable first = new DataTable();
            DataTable second = new DataTable();
            first.Columns.Add(DataColumnUtils.IsSelectedDefaultFalse);
            second.Columns.Add(DataColumnUtils.IsSelectedDefaultFalse);
            Assert.Equal("False", second.NewRow()["IsSelected"].ToString());
        }
    }
}
