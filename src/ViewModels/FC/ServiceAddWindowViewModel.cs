using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.FC
{
    public class ServiceAddWindowViewModel : NotificationObject
    {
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
    }
}
