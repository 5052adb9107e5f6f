/*
 * Holds a Response string for binding, raising a change notice named Response each time it is set.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.service
{
    public class MessageViewModel : NotificationObject
    {
        private string _response;
        public string Response
        {
            get { return this._response; }
            set
            {
                this._response = value;
                this.RaisePropertyChanged("Response");
            }
        }
    }
}
