using System;
using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// UpdateSkuWeightWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateSkuWeightWindow : Window
    {
        public UpdateSkuWeightWindow()
        {
            InitializeComponent();
        }

        public decimal? Weight { get; set; }

        /// <summary>
        /// After a successful update, the new weight that the view-model handed back is shown.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (DialogResult == true)
            {
                MessageBox.Show(Utils.Language.Get("Lang.UpdateSkuWeight.Done", Weight));
            }
        }
    }
}
