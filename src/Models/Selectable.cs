/*
 * Base for checkable items; IsSelected raises PropertyChanged on every set, so any checkbox bound
 * to it stays in step.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace TELREBEX.Client.Models
{
    /// <summary>
    /// 可勾选的数据项
    /// </summary>
    [Serializable]
    public class Selectable : NotificationObject
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
    }
}
