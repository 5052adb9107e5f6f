using System.Collections.Generic;
using TELREBEX.Client.Models;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Models/Column.cs: saved grid layouts sort into on-screen order.
    /// </summary>
    public class ModelTests
    {
        [Fact]
        public void ColumnsSortByDisplayIndex()
        {
            var columns = new List<Column>
            {
                new Column("c", 2, null, null, null),
                new Column("a", 0, null, null, null),
                new Column("b", 1, true, false, 30, null),
            };
            columns.Sort();
            Assert.Equal(new[] { "a", "b", "c" }, columns.ConvertAll(c => c.Header));
        }
    }
}
