/*
 * Writes a DataTable to a new .xlsx workbook with NPOI. The Columns list fixes the cell order and
 * header text, and each column's ColumnName picks the table value for its cell. The user picks the
 * path first, and cancelling ends the export with nothing written. Success shows a message and
 * closes the window; any error from building or writing the file is shown with the window left
 * open.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using TELREBEX.Client.Utils;

namespace TELREBEX.Client.ViewModels.WIN
{
    public class ExportViewModel : NotificationObject
    {
        public DelegateCommand<Window> ExportCommand { get; private set; }

        public ExportViewModel()
        {
            this.ExportCommand = new DelegateCommand<Window>(Export);
        }

        private DataTable _dataSouce;
        public DataTable DataSouce
        {
            get { return this._dataSouce; }
            set
            {
                this._dataSouce = value;
                this.RaisePropertyChanged("DataSouce");
            }
        }

        private List<TELREBEX.Client.Export.ExcelGridTextColumn> _columns;
        public List<TELREBEX.Client.Export.ExcelGridTextColumn> Columns
        {
            get { return this._columns; }
            set
            {
                this._columns = value;
                this.RaisePropertyChanged("Columns");
            }
        }

        private string _name;
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Writes the header of each column and then, row by row, the table's value under its
        /// ColumnName (empty where the table has no such column) to an .xlsx the user picks.
        /// </summary>
        public void Export(Window win)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = Language.Get("Lang.characters.3");
            // Name also names the sheet, so a Name of Orders suggests Orders.xlsx with a sheet
            // called Orders.
            dialog.FileName = this.Name + ".xlsx";
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            try
            {
                IWorkbook workbook = new XSSFWorkbook();
                // CreateSafeSheetName replaces characters that Excel forbids in sheet names and
                // cuts the name to 31 characters.
                ISheet sheet = workbook.CreateSheet(WorkbookUtil.CreateSafeSheetName(this.Name));
                // Row 0 holds the headers, so table row r lands on sheet row r + 1; a three-row
                // table fills sheet rows 1 to 3.
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < this.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(this.Columns[c].Header);
                }
                for (int r = 0; r < this.DataSouce.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < this.Columns.Count; c++)
                    {
                        string columnName = this.Columns[c].ColumnName;
                        // Checking Contains first avoids the exception that DataRow's indexer
                        // throws for an unknown column name.
                        object value = this.DataSouce.Columns.Contains(columnName) ? this.DataSouce.Rows[r][columnName] : null;
                        // Every cell is written through the string overload, so numbers and dates
                        // appear as text in Excel.
                        row.CreateCell(c).SetCellValue(Converter.Convert<string>(value));
                    }
                }
                // FileMode.Create replaces any existing file of the same name.
                using (FileStream stream = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(stream);
                }
                MessageBox.Show(Language.Get("Lang.ExportSuccess"));
                win.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Get("Lang.ExcelError") + ex.Message);
            }
        }
    }
}
