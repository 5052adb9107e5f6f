/*
 * Window code-behind that only loads its XAML markup.
 */
using System.Windows;

namespace TELREBEX.Client.Views.FC
{
    public partial class PriceListEditWindow : Window
    {
        public PriceListEditWindow()
        {
            InitializeComponent();
        }
    }
}
