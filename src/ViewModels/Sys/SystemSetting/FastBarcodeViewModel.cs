/*
 * Loads the scan key settings from SerializeUtils into ScanKeyCode for binding and persists them
 * when SaveCommand runs. Save<ScanKeyCode>() gets no instance, so what it writes depends on what
 * SerializeUtils holds for that type. After saving, the cached entry for the type is set to null.
 */
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class FastBarcodeViewModel : NotificationObject
    {
        public FastBarcodeViewModel()
        {
            //读取设置
            ScanKeyCode = SerializeUtils.Get<ScanKeyCode>();
            //命令初始化
            SaveCommand = new DelegateCommand(Save);
        }

        #region 命令
        public DelegateCommand SaveCommand { private set; get; }
        #endregion

        private ScanKeyCode _scanKeyCode;
        public ScanKeyCode ScanKeyCode
        {
            get { return this._scanKeyCode; }
            set
            {
                this._scanKeyCode = value;
                this.RaisePropertyChanged("ScanKeyCode");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            try
            {
                SerializeUtils.Save<ScanKeyCode>();
                //释放全局变量dic中的扫描设置信息,方便重新读取扫描设置信息
                Dictionary<Type, object> dict = SerializeUtils.dic;
                // The entry is set to null, not removed; the ContainsKey guard keeps the indexer
                // from adding a key that was never cached.
                if (dict.ContainsKey(typeof(ScanKeyCode))) { dict[typeof(ScanKeyCode)] = null; }

                MessageBox.Show(Language.Get("Lang.SaveSuccess"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
