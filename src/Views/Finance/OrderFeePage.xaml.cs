/*
 * Holds no logic beyond the constructor, which builds the Page from its markup via
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 订单费明细
    /// </summary>
    public partial class OrderFeePage : Page
    {
        public OrderFeePage()
        {
            InitializeComponent();
        }
    }
}
