/*
 * Window code-behind that only loads its XAML markup.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Finance.Bill
{
    public partial class ServiceAddWindow : Window
    {
        public ServiceAddWindow()
        {
            InitializeComponent();
        }
    }
}
