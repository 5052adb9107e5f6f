/*
 * Backs a view that lists a service provider's transaction rows and the totals derived from them.
 * Once ServiceId is set, the Loaded command queries the rows on a background worker. Assigning the
 * result to DataList recomputes PreChage, Balance and ShouldPay. The Add command opens a charge
 * dialog seeded with the provider id and the current Balance, and it queries again when that
 * dialog is confirmed.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.ViewModels.FC;
using TELREBEX.Client.Views.Finance.Bill;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;

namespace TELREBEX.Client.Views.FC
{
	internal class ServiceProviderPayDetailViewModel : NotificationObject
	{
		/// <summary>
		/// These amounts start at 0 so that Balance and ShouldPay come out as numbers before
		/// ToRefund or ToPay are assigned. A null operand would make those sums null.
		/// </summary>
		private double? _balance=0;//账户余额
		private double? _preChage=0;//预收费
		private double? _toRefund=0;//应退费
		private double? _toPay=0;//应缴费
		private double? _shouldPay=0;//缴费明细中列出的项

		public DelegateCommand LoadedCommand { get; set; }
		public DelegateCommand UnLoadedCommand { get; set; }
		public DelegateCommand RefreshCommand { get; set; }
		public DelegateCommand RowDoubleClickCommand { get; set; }
		public DelegateCommand AddCommand { get; set; }
		/// <summary>
		/// A delegate rather than a command, so that a caller can pass the search text in as an
		/// argument.
		/// </summary>
		public Action<string> SearchAction { get; set; }
		private DataTable _dataList;
		public DataTable DataList
		{
			get { return _dataList; }
			set
			{
                _dataList = value;
                // A null table skips the totals and only notifies bindings, so the previous
                // PreChage, Balance and ShouldPay values stay in place.
                if (_dataList == null)
                {
                    RaisePropertyChanged("DataList");
                    return;
                }
                // Sums the amount column over every row, using the filter "true". If the
                // conversion yields null, PreChage becomes 0; for example, rows of 100 and 50 give
                // 150.
                PreChage = Converter.Convert<double?>(_dataList.Compute("sum(amount)", "true")) == null ?  0 : Converter.Convert<double?>(_dataList.Compute("sum(amount)", "true"));
                // Uses ToRefund's value at the moment DataList is set, and a later change to
                // ToRefund does not recompute Balance. Example: 150 + 0 = 150.
                Balance = PreChage + ToRefund;
                // Rounds ToPay minus Balance to two decimals by formatting it and converting it
                // back. Example: ToPay 0 and Balance 150 give "-150.00", so ShouldPay becomes
                // -150.
                ShouldPay = Converter.Convert<double>(( !( ToPay - Balance).HasValue ?  null : (ToPay - Balance).Value.ToString("0.00")));
                RaisePropertyChanged("DataList");
            }
		}

		private DataRowView _row;
		public DataRowView Row
		{
			get { return _row; }
			set
			{
				_row = value;

				RaisePropertyChanged("Row");
			}
		}

		private int? _selectedIndex;
		public int? SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value;
				RaisePropertyChanged("SelectedIndex");
			}
		}

		private bool? _isLoading;
		public bool? IsLoading
		{
			get { return _isLoading; }
			set
			{
				_isLoading = value;
				RaisePropertyChanged("IsLoading");
			}
		}

		private int? _serviceId;
		public int? ServiceId
		{
			get { return _serviceId; }
			set
			{
				_serviceId = value;
				RaisePropertyChanged("ServiceId");
			}
		}

		private string _serviceName;
		public string ServiceName
		{
			get { return _serviceName; }
			set
			{
				_serviceName = value;
				RaisePropertyChanged("ServiceName");
			}
		}

		/// <summary>
		/// 账户余额
		/// </summary>
		public double? Balance
		{
			get { return _balance; }
			set
			{
				_balance = value;
				RaisePropertyChanged("Balance");
			}
		}

		/// <summary>
		/// 预收费
		/// </summary>
		public double? PreChage
		{
			get { return _preChage; }
			set
			{
				_preChage = value;
				RaisePropertyChanged("PreChage");
			}
		}

		/// <summary>
		/// 应退费
		/// </summary>
		public double? ToRefund
		{
			get { return _toRefund; }
			set
			{
				_toRefund = value;
				RaisePropertyChanged("ToRefund");
			}
		}

		/// <summary>
		/// 应缴费
		/// </summary>
		public double? ToPay
		{
			get { return _toPay; }
			set
			{
				_toPay = value;
				RaisePropertyChanged("ToPay");
			}
		}

		/// <summary>
		/// 缴费明细中列出的项
		/// </summary>
		public double? ShouldPay
		{
			get { return _shouldPay; }
			set
			{
				_shouldPay = value;
				RaisePropertyChanged("ShouldPay");
			}
		}

		public ServiceProviderPayDetailViewModel()
        {
			LoadedCommand = new DelegateCommand(Loaded);
			UnLoadedCommand = new DelegateCommand(UnLoaded);
			RefreshCommand = new DelegateCommand(Refresh);
			RowDoubleClickCommand = new DelegateCommand(RowDoubleClick);
			AddCommand = new DelegateCommand(Add);
			SearchAction = Search;
		}

		private void Loaded()
		{
            
            // Without a ServiceId the query is skipped, so the id must be assigned before the
            // Loaded command runs.
            if (ServiceId == null)
                return;
            Query();
		}

		void UnLoaded()
		{
			
		}

		void Refresh()
		{
			

		}

		public void Search(string str)
		{
			
		}

		/// <summary>
		/// 行双击
		/// </summary>
		private void RowDoubleClick()
		{
		}

        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            try
            {
                // ServiceId is formatted straight into the WHERE clause, and the query turns the
                // dates into text so that the rows carry them as strings.
                string sql = string.Format(@" 
                               SELECT t.amount,
       t.create_user,
       to_char(t.create_date,'yyyy-mm-dd hh24:mi:ss')create_date,
       t.memo,
       t.reference_no,
       t.system_account,
       t.other_account, 
to_char(t.transfer_date,'yyyy-mm-dd')transfer_date
  FROM T_SERVICE_PROVIDER_TRANSACTION t where t.service_provider_id ={0}  
                             ", ServiceId);
                if (string.IsNullOrEmpty(sql))
                    return;
                // Runs the query off the UI thread. RunWorkerCompleted is raised back on the
                // starting thread's context, and that is where DataList is assigned.
                BackgroundWorker bg = new BackgroundWorker();
                bg.DoWork += (sender, e) =>
                {
                    try
                    {
                        // The clear goes through the dispatcher because DataList may be bound to
                        // UI controls while DoWork runs on a worker thread.
                        Application.Current.Dispatcher.Invoke(new Action(() => this.DataList?.Clear()));
                        this.IsLoading = true;
                        DataTable dt = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true);
                        e.Result = dt;
                    }
                    catch (Exception ex)
                    {
                        // If the query fails, e.Result stays null, so the completed handler sets
                        // DataList to null and the totals keep their old values.
                        MessageBox.Show(ex.Message);
                    }
                };
                bg.RunWorkerCompleted += (sender, e) =>
                {
                    // Assigning through the property, rather than the field, triggers the totals
                    // recalculation in the DataList setter.
                    this.DataList = (DataTable)e.Result;
                    this.IsLoading = false;
                };
                bg.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 执行收费操作 
        /// </summary>
        private void Add()
        {
            try
            {
                // Before the dialog is shown modally, its view model receives the provider id and
                // the current Balance, the latter as BeforeAmount.
                ServiceAddWindow serviceAddWindow = new ServiceAddWindow();
                (serviceAddWindow.DataContext as ServiceAddWindowViewModel).ServiceProviderId= this.ServiceId;
                (serviceAddWindow.DataContext as ServiceAddWindowViewModel).BeforeAmount = this.Balance;
                serviceAddWindow.ShowDialog();
                // Only a confirmed dialog reloads the rows, which recomputes Balance before the
                // next charge is made.
                if (serviceAddWindow.DialogResult == true)
                {
                    this.Query();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
