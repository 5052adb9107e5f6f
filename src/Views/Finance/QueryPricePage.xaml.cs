/*
 * WPF Page with no code-behind logic; InitializeComponent in the constructor loads its
 * markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 查询报价
    /// </summary>
    public partial class QueryPricePage : Page
    {
        public QueryPricePage()
        {
            InitializeComponent();
        }
    }
}
