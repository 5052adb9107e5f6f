/*
 * Backs a dialog that turns SKUs typed with any whitespace between them into a barcode label
 * request. Print checks the SKU text, joins the SKUs into one comma-terminated string, and posts
 * it as JSON with the memo and ratio. On success it stores the returned data in PrintSkuData and
 * ends the dialog. Failures and exceptions show a message box and leave the window open.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;

using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{
    class PrintSkuWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Takes the dialog itself as its parameter, so Print can set its DialogResult.
        /// </summary>
        public DelegateCommand<Views.Operate.PrintSkuWindow> SaveCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

        private string _sku;

        public string Sku
        {
            get { return _sku; }
            set
            {
                _sku = value;
                RaisePropertyChanged("Sku");
            }
        }

        private string _labelPaperRatio;

        public string LabelPaperRatio
        {
            get { return _labelPaperRatio; }
            set
            {
                _labelPaperRatio = value;
                RaisePropertyChanged("LabelPaperRatio");
            }
        }

        private string _labelPaperMemo;

        public string LabelPaperMemo
        {
            get { return _labelPaperMemo; }
            set
            {
                _labelPaperMemo = value;
                RaisePropertyChanged("LabelPaperMemo");
            }
        }

        private string _printSkuData;

        public string PrintSkuData
        {
            get { return _printSkuData; }
            set
            {
                _printSkuData = value;
                RaisePropertyChanged("PrintSkuData");
            }
        }

        public PrintSkuWindowViewModel()
        {
            SaveCommand = new DelegateCommand<Views.Operate.PrintSkuWindow>(Print);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }

        public void CloseWindown(Window win)
        {
            win.Close();
        }

        private void Print(Views.Operate.PrintSkuWindow win)
        {
            try
            {
                // Null, empty or whitespace-only input stops here, so the split below always has
                // at least one non-empty token.
                if (String.IsNullOrWhiteSpace(Sku))
                {
                    MessageBox.Show(Language.Get("Lang.SKU") + Language.Get("Lang.Msg.Empty"));
                    return;
                }
                
                string sku = "";
                // Splitting on whitespace runs yields empty tokens for leading or trailing
                // whitespace, which the next line drops. For example " A1  B2\nC3 " becomes A1,
                // B2, C3 and then "A1,B2,C3," with a trailing comma.
                var skuList = Regex.Split(Sku, "\\s+", RegexOptions.IgnoreCase).ToList();
                skuList = skuList.Where(s => { return !string.IsNullOrEmpty(s); }).ToList();
                foreach (var item in skuList)
                {
                    sku = sku + item + ",";
                }
                var request = new
                {
                    sku = sku,
                    label_memo = LabelPaperMemo,
                    a4_per_label = LabelPaperRatio
                };
                var json = JsonConvert.SerializeObject(request);
                var result = DataRequest.Post<string>("/label/barcode/generator", json, 60000, true);
                if (result.Status == "success")
                {
                    // The result is stored before DialogResult is set, because setting
                    // DialogResult on a modal window closes it.
                    PrintSkuData = result.Data;
                    win.DialogResult = true;
                }
                else
                {
                    // On a non-success status the server message is appended to the failure text,
                    // and the dialog stays open for another try.
                    MessageBox.Show(Language.Get("Lang.PrintFail") + result.Message);
                }
            }
            catch (Exception ex)
            {
                // Any exception from serialization or the request is shown as its message alone.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
