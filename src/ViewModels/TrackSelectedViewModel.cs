using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Data;

namespace TELREBEX.Client.ViewModels
{
    public class TrackSelectedViewModel : NotificationObject
    {
        private DataRow _dataRow;
        public DataRow DataRow
        {
            get { return this._dataRow; }
            set
            {
                this._dataRow = value;
                this.RaisePropertyChanged("DataRow");
            }
        }

        private string _trackingStatus;
        public string TrackingStatus
        {
            get { return this._trackingStatus; }
            set
            {
                this._trackingStatus = value;
                this.RaisePropertyChanged("TrackingStatus");
            }
        }

        private string _localInfo;
        public string LocalInfo
        {
            get { return this._localInfo; }
            set
            {
                this._localInfo = value;
                this.RaisePropertyChanged("LocalInfo");
            }
        }

        private string _standardInfo;
        public string StandardInfo
        {
            get { return this._standardInfo; }
            set
            {
                this._standardInfo = value;
                this.RaisePropertyChanged("StandardInfo");
            }
        }
    }
}
