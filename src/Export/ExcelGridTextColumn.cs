/*
 * One column of an exported spreadsheet: the header text shown at its top and the name of the data
 * column that supplies its values.
 */
namespace TELREBEX.Client.Export
{
    /// <summary>
    /// 导出Excel的一列: 列头与数据列名
    /// </summary>
    public class ExcelGridTextColumn
    {
        public ExcelGridTextColumn(string header, string columnName)
        {
            this.Header = header;
            this.ColumnName = columnName;
        }

        public string Header { get; set; }
        public string ColumnName { get; set; }
    }
}
