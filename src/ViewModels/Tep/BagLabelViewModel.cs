/*
 * Exposes a dictionary of label values, given to the constructor, as a bindable property.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.ViewModels.Tep
{
    class BagLabelViewModel : NotificationObject
    {

        private Dictionary<string, Object> _dic;

        public Dictionary<string, Object> Dic
        {
            get { return _dic; }
            set
            {
                _dic = value;
                RaisePropertyChanged("Dic");
            }
        }

        public BagLabelViewModel(Dictionary<string, Object> dic) 
        {
            // Starts from an empty dictionary so Dic is never null. A supplied dictionary is used
            // by reference, not copied, so later edits made by the caller show through without
            // change notification.
            Dic = new Dictionary<string, object>();
            if (dic != null)
            {
                Dic = dic;
            }
        }
	}
}
