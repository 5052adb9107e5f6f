using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Data;

namespace TELREBEX.Client.ViewModels.WIN
{
    public class ExportViewModel : NotificationObject
    {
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
    }
}
