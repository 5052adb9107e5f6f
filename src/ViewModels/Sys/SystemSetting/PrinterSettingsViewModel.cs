/*
 * Lets the user choose a printer and paper size in PrinterSetting and persist them through
 * SerializeUtils. The constructor loads the saved setting, or a new one, and fills PrinterNameList
 * from WMI's Win32_Printer class. It then fills PageSizeList with the paper sizes of the saved
 * printer, of the first listed printer when none is saved, or of the system default printer when
 * the list is empty. Both lists are filled only at construction. Save persists the setting and
 * sets its cached entry to null.
 */
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class PrinterSettingsViewModel : NotificationObject
    {
        public PrinterSettingsViewModel()
        {
            // Both lists must exist before GetAllPrinterName and GetAllPageSize run, because they
            // add to these lists and do not replace them.
            PrinterNameList = new List<string>();
            PageSizeList = new List<string>();
            //读取设置
            PrinterSetting = SerializeUtils.Get<PrinterSetting>();
            // A null from Get is replaced with a new PrinterSetting, so PrinterName can be read
            // below and the view has an object to bind to.
            if (PrinterSetting == null)
            {
                PrinterSetting = new PrinterSetting();
            }
            //命令初始化
            SaveCommand = new DelegateCommand(Save);

            GetAllPrinterName();
            string printerName = PrinterSetting.PrinterName;
            // Only picks which printer's paper sizes to list. For example, with no saved name and
            // printers "A" and "B", the sizes of "A" are loaded, while PrinterSetting.PrinterName
            // stays blank.
            if (string.IsNullOrWhiteSpace(printerName) && PrinterNameList.Count > 0)
            {
                printerName = PrinterNameList[0];
            }
            GetAllPageSize(printerName);
        }

        #region 命令
        public DelegateCommand SaveCommand { private set; get; }
        #endregion
        #region 属性
        private PrinterSetting _printerSetting;
        public PrinterSetting PrinterSetting
        {
            get { return this._printerSetting; }
            set
            {
                this._printerSetting = value;
                this.RaisePropertyChanged("PrinterSetting");
            }
        }
        private List<string> _printerNameList;
        public List<string> PrinterNameList
        {
            get { return this._printerNameList; }
            set
            {
                this._printerNameList = value;
                this.RaisePropertyChanged("PrinterNameList");
            }
        }
        private List<string> _pageSizeList;
        public List<string> PageSizeList
        {
            get { return this._pageSizeList; }
            set
            {
                this._pageSizeList = value;
                this.RaisePropertyChanged("PageSizeList");
            }
        }
        #endregion
        /// <summary>
        /// 获取服务器或本地计算机上的打印机名称
        /// </summary>
        private void GetAllPrinterName()
        {
            try
            {
                System.Management.ManagementScope objScope = new System.Management.ManagementScope(System.Management.ManagementPath.DefaultPath);
                // An error while connecting or querying is shown in a message box, and
                // PrinterNameList keeps any names added before it.
                objScope.Connect();
                System.Management.SelectQuery selectQuery = new System.Management.SelectQuery();
                selectQuery.QueryString = "SELECT Name FROM Win32_Printer";
                using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(objScope, selectQuery))
                using (System.Management.ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (System.Management.ManagementObject printer in printers)
                    {
                        PrinterNameList.Add(printer["Name"].ToString());
                        // Each printer object is disposed once its name is read; the searcher and
                        // the collection are disposed by the using blocks.
                        printer.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 获取指定打印机支持的纸张大小
        /// </summary>
        /// <param name="printerName"></param>
        private void GetAllPageSize(string printerName)
        {
            try
            {
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                if (!string.IsNullOrWhiteSpace(printerName))
                {
                    // With a blank name, PrinterName is left unset, so the PrintDocument uses the
                    // system default printer.
                    pd.PrinterSettings.PrinterName = printerName;
                }
                foreach (System.Drawing.Printing.PaperSize paperSize in pd.PrinterSettings.PaperSizes)
                {
                    PageSizeList.Add(paperSize.PaperName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            try
            {
                // Called with no instance, so the write depends on what SerializeUtils holds for
                // PrinterSetting.
                SerializeUtils.Save<PrinterSetting>();
                //释放全局变量dic中的打印机设置信息,方便重新读取打印机设置信息
                Dictionary<Type, object> dict = SerializeUtils.dic;
                // The entry is set to null, not removed; the ContainsKey guard keeps the indexer
                // from adding a key that was never cached.
                if (dict.ContainsKey(typeof(PrinterSetting))) { dict[typeof(PrinterSetting)] = null; }

                MessageBox.Show(Language.Get("Lang.SaveSuccess"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
