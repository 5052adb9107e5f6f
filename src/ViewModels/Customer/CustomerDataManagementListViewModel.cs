using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Data;

namespace TELREBEX.Client.ViewModels.Customer
{
    public class CustomerDataManagementListViewModel : NotificationObject
    {
        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return this._dataTable; }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }
    }
}
