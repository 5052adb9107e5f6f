/*
 * Backs a dialog holding three editable text documents for order price, tariff fee and tax refund
 * fee rules. Both commands take the dialog window as their parameter. Save sets DialogResult to
 * true, which closes a modal dialog and makes ShowDialog return true. Cancel only closes the
 * window, so ShowDialog returns false.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    class PriceRuleWindowViewModel : NotificationObject
    {
        public DelegateCommand<Window> SaveCommand { get; private set; }

        public DelegateCommand<Window> CancelCommand { get; private set; }

        public PriceRuleWindowViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }

        /// <summary>
        /// Each document is created up front, so the editors can bind to a non-null document
        /// straight away; replacing one through the setter raises change notification.
        /// </summary>
        private TextDocument _orderPirceRuleDocument = new TextDocument();
        public TextDocument OrderPirceRuleDocument
        {
            get
            {
                return _orderPirceRuleDocument;
            }
            set
            {
                _orderPirceRuleDocument = value;
                RaisePropertyChanged("OrderPirceRuleDocument");
            }
        }

        private TextDocument _tariffFeeRuleDocument = new TextDocument();
        public TextDocument TariffFeeRuleDocument
        {
            get
            {
                return _tariffFeeRuleDocument;
            }
            set
            {
                _tariffFeeRuleDocument = value;
                RaisePropertyChanged("TariffFeeRuleDocument");
            }
        }

        private TextDocument _taxRefundFeeRuleDocument = new TextDocument();
        public TextDocument TaxRefundFeeRuleDocument
        {
            get {
                return _taxRefundFeeRuleDocument;
            }
            set {
                _taxRefundFeeRuleDocument = value;
                RaisePropertyChanged("TaxRefundFeeRuleDocument");
            }
        }

        public void Cancel(Window win)
        {
            win.Close();
        }

        public void Save(Window win)
        {
            // WPF allows setting DialogResult only on a window opened with ShowDialog, and throws
            // InvalidOperationException otherwise.
            win.DialogResult = true;
        }
    }
}
