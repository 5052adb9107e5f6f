using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace TELREBEX.Client.Utils
{
    public static class ExcelHelper
    {
        /// <summary>
        /// Reads the first sheet of an .xls or .xlsx file. Its first row holds the headers; each
        /// header that is a key of headers (display header → field name) fills the column named by
        /// the field name. The table has a column for every field name, even one whose header is
        /// missing from the sheet. Values are strings (a number as its numeric text); an empty cell
        /// is DBNull, and rows with no value in any mapped column are skipped.
        /// </summary>
        public static DataTable ExcelToTable(string fileName, Dictionary<string, string> headers)
        {
            DataTable table = new DataTable();
            foreach (string field in headers.Values)
            {
                table.Columns.Add(field, typeof(string));
            }
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream);
                ISheet sheet = workbook.NumberOfSheets > 0 ? workbook.GetSheetAt(0) : null;
                IRow headerRow = sheet?.GetRow(sheet.FirstRowNum);
                if (headerRow == null)
                {
                    return table;
                }
                // Sheet column index → field name.
                Dictionary<int, string> columns = new Dictionary<int, string>();
                for (int i = Math.Max((int)headerRow.FirstCellNum, 0); i < headerRow.LastCellNum; i++)
                {
                    string header = CellText(headerRow.GetCell(i))?.Trim();
                    if (header != null && headers.TryGetValue(header, out string field))
                    {
                        columns[i] = field;
                    }
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dataRow = table.NewRow();
                    bool hasValue = false;
                    foreach (KeyValuePair<int, string> column in columns)
                    {
                        string text = CellText(row.GetCell(column.Key));
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            dataRow[column.Value] = text.Trim();
                            hasValue = true;
                        }
                    }
                    if (hasValue)
                    {
                        table.Rows.Add(dataRow);
                    }
                }
            }
            return table;
        }

        private static string CellText(ICell cell)
        {
            if (cell == null)
            {
                return null;
            }
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    return cell.NumericCellValue.ToString();
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                default:
                    return null;
            }
        }
    }
}
