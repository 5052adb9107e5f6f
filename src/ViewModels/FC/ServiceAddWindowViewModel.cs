/*
 * Collects a service provider transaction in bound properties and, on Save, posts it as JSON to
 * /serviceProvider/transaction/add. Only Amount is checked before posting, and every other value,
 * ServiceProviderId included, is sent as it stands, nulls too. A success status closes the calling
 * window with a true dialog result. A failure status or an exception keeps the window open and
 * shows a message.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Windows;
using TELREBEX.Client.Utils;

namespace TELREBEX.Client.ViewModels.FC
{
    public class ServiceAddWindowViewModel : NotificationObject
    {
        /// <summary>
        /// The command parameter is the window itself, which Save needs so that it can set
        /// DialogResult.
        /// </summary>
        public DelegateCommand<Window> SaveCommand { get; private set; }

        private int? _serviceProviderId;
        public int? ServiceProviderId
        {
            get { return this._serviceProviderId; }
            set
            {
                this._serviceProviderId = value;
                this.RaisePropertyChanged("ServiceProviderId");
            }
        }

        private double? _beforeAmount;
        public double? BeforeAmount
        {
            get { return this._beforeAmount; }
            set
            {
                this._beforeAmount = value;
                this.RaisePropertyChanged("BeforeAmount");
            }
        }

        private decimal? _amount;
        public decimal? Amount
        {
            get { return this._amount; }
            set
            {
                this._amount = value;
                this.RaisePropertyChanged("Amount");
            }
        }

        private DateTime? _transferDate;
        public DateTime? TransferDate
        {
            get { return this._transferDate; }
            set
            {
                this._transferDate = value;
                this.RaisePropertyChanged("TransferDate");
            }
        }

        private string _referenceNo;
        public string ReferenceNo
        {
            get { return this._referenceNo; }
            set
            {
                this._referenceNo = value;
                this.RaisePropertyChanged("ReferenceNo");
            }
        }

        private string _systemAccount;
        public string SystemAccount
        {
            get { return this._systemAccount; }
            set
            {
                this._systemAccount = value;
                this.RaisePropertyChanged("SystemAccount");
            }
        }

        private string _otherAccount;
        public string OtherAccount
        {
            get { return this._otherAccount; }
            set
            {
                this._otherAccount = value;
                this.RaisePropertyChanged("OtherAccount");
            }
        }

        private string _memo;
        public string Memo
        {
            get { return this._memo; }
            set
            {
                this._memo = value;
                this.RaisePropertyChanged("Memo");
            }
        }

        public ServiceAddWindowViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
        }

        /// <summary>
        /// Records the provider's transaction; the window closes with true so the pay detail reloads.
        /// </summary>
        public void Save(Window win)
        {
            try
            {
                if (!Amount.HasValue)
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Amount"));
                    return;
                }
                // Member names become JSON keys as written, e.g. Amount 12.5 and TransferDate null
                // give "amount":12.5 and "transferDate":null in the body.
                var model = new
                {
                    serviceProviderId = ServiceProviderId,
                    amount = Amount,
                    transferDate = TransferDate,
                    referenceNo = ReferenceNo,
                    systemAccount = SystemAccount,
                    otherAccount = OtherAccount,
                    memo = Memo,
                };
                var result = DataRequest.Post<int?>("/serviceProvider/transaction/add", JsonConvert.SerializeObject(model), 60000, true);
                // Status is compared exactly with "success"; any other text, including a change of
                // case, counts as failure.
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.AddSuccess"));
                    // Setting DialogResult closes a window opened with ShowDialog; on a window
                    // shown any other way WPF throws, and the catch shows that message.
                    win.DialogResult = true;
                }
                else
                {
                    // The backend's message is appended after the localized failure text.
                    MessageBox.Show(Language.Get("Lang.AddFailed") + " " + result.Message);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request land here, leaving the window open.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
