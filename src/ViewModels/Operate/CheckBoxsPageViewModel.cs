/*
 * Holds a single TypeMode string for the page, raising a change notice named TypeMode each time it
 * is set.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.Operate
{
    public class CheckBoxsPageViewModel : NotificationObject
    {
        private string _typeMode;
        public string TypeMode
        {
            get { return this._typeMode; }
            set
            {
                this._typeMode = value;
                this.RaisePropertyChanged("TypeMode");
            }
        }
    }
}
