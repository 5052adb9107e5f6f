/*
 * WPF Page code-behind; the single constructor calls InitializeComponent so the page's markup
 * content is built.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// FBA订单费明细
    /// </summary>
    public partial class TelrebexOrderFeePage : Page
    {
        public TelrebexOrderFeePage()
        {
            InitializeComponent();
        }
    }
}
