/*
 * WPF window code-behind that loads its XAML markup and sets no data context in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    public partial class UpdateBillMemoWindow : Window
    {
        public UpdateBillMemoWindow()
        {
            InitializeComponent();
        }
    }
}
