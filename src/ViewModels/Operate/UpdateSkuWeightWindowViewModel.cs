/*
 * Backs a dialog that sends a new weight for one SKU to the server. Update rejects a missing or
 * non-positive weight and posts the SKU and weight as JSON. On success it shows a toast, copies
 * the weight onto the window and ends the dialog; on failure the window stays open with a message.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{
    class UpdateSkuWeightWindowViewModel : NotificationObject
    {
        public DelegateCommand<Views.Operate.UpdateSkuWeightWindow> SaveCommand { get; private set; }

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

        private decimal? _weight;

        public decimal? Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                RaisePropertyChanged("Weight");
            }
        }

        public UpdateSkuWeightWindowViewModel()
        {
            SaveCommand = new DelegateCommand<Views.Operate.UpdateSkuWeightWindow>(Update);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }

        public void CloseWindown(Window win)
        {
            win.Close();
        }

        private void Update(Views.Operate.UpdateSkuWeightWindow win)
        {
            try
            {
                // A null weight, or one of zero or below, is refused with the empty-field message;
                // for example 0 or -1.5 never reaches the request.
                if (Weight == null || Weight <= 0)
                {
                    MessageBox.Show(Language.Get("Lang.Weight") + Language.Get("Lang.Msg.Empty"));
                    return;
                }

                var request = new
                {
                    sku = Sku,
                    weight = Weight
                };
                var json = JsonConvert.SerializeObject(request);
                var resp = DataRequest.Post<int?>("/good/pushSkuWeight", json, 60000, true);
                if (resp.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // The accepted weight is copied onto the window before DialogResult closes it,
                    // so the window holds the saved value afterwards.
                    win.Weight = Weight;
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.UpdateFailed") + resp.Message);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including any from the post itself, are shown as their bare message.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
