/*
 * Writes a small xlsx to the temp folder and reads it back through ExcelToTable with a
 * header-to-field map, then deletes the file. The checks show that mapped fields get columns,
 * blank rows are dropped, and values come back as text with DBNull for empty cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.XSSF.UserModel;
using TELREBEX.Client.Utils;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Utils/ExcelHelper.cs: the receivable-fee import reads its sheet through ExcelToTable.
    /// </summary>
    public class ExcelHelperTests
    {
        [Fact]
        public void SheetReadsIntoFieldColumns()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            XSSFWorkbook workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet();
            var header = sheet.CreateRow(0);
            header.CreateCell(0).SetCellValue("费用名称");
            header.CreateCell(1).SetCellValue("金额");
            sheet.CreateRow(1).CreateCell(1).SetCellValue(12);
            // The only cell in this row is a space, and the single-row assertion shows that such a
            // row is skipped.
            sheet.CreateRow(2).CreateCell(0).SetCellValue(" ");
            using (FileStream stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            try
            {
                var headers = new Dictionary<string, string> { { "费用名称", "FEE_NAME" }, { "金额", "AMOUNT" }, { "币种", "CURRENCY" } };
                DataTable table = ExcelHelper.ExcelToTable(file, headers);
                // CURRENCY has no header cell in the sheet but still gets a column.
                Assert.True(table.Columns.Contains("CURRENCY"));
                Assert.Equal(1, table.Rows.Count);
                // The numeric cell 12 arrives as the string "12".
                Assert.Equal("12", table.Rows[0]["AMOUNT"]);
                Assert.Equal(DBNull.Value, table.Rows[0]["FEE_NAME"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
