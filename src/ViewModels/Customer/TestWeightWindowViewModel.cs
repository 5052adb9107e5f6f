/*
 * View model for a dialog that tests a weight rule against a sample weight. The save command posts
 * both as JSON to "/client/priceJsTest" through DataRequest.Post<T>. It then shows the integer the
 * server returns, or a failure message with the server's text.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Customer
{
    class TestWeightWindowViewModel : NotificationObject
    {

        #region 构造函数
        public TestWeightWindowViewModel()
        {
            this.SaveCommand = new DelegateCommand<Window>(Test);
            this.CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }
        #endregion
        #region //定义方法
        public void CloseWindown(Window win)
        {
            win.Close();
        }

        /// <summary>
        /// Returns without a message when WeightRule is empty or Weight has no value, so no request
        /// is made until both are filled in.
        /// </summary>
        private void Test(Window win)
        {
            try
            {
                if (string.IsNullOrEmpty(this.WeightRule))
                {
                    return ;
                }
                if (!this.Weight.HasValue)
                {
                    return;
                }

                // The anonymous object serializes to keys rule and weight, e.g.
                // {"rule":"...","weight":2.5}.
                var data = new { rule = this.WeightRule, weight = this.Weight };

                string uri = "/client/priceJsTest";
                string json = JsonConvert.SerializeObject(data);
                // Post<T> never returns null here. After a network failure Status is null, so the
                // failure branch runs after Post's own message.
                Result<Int32?> res = DataRequest.Post<Int32?>(uri, json);
                if (res.Status == "success")
                {
                    // A null Data is shown as an empty result after the label.
                    MessageBox.Show("测试结果： " + res.Data);
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.RunFailed") + res.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region //定义属性
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        private string _weightRule;
        public string WeightRule
        {
            get { return _weightRule; }
            set
            {
                _weightRule = value;
                this.RaisePropertyChanged("WeightRule");
            }
        }
        private Decimal? _weight;
        public Decimal? Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                this.RaisePropertyChanged("Weight");
            }
        }
        #endregion

    }
}
