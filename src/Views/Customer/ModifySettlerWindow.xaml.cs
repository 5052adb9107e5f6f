/*
 * Window code-behind that only loads its XAML markup.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Customer
{
    public partial class ModifySettlerWindow : Window
    {
        public ModifySettlerWindow()
        {
            InitializeComponent();
        }
    }
}
