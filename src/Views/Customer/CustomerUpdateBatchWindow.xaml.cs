/*
 * Window code-behind that loads its XAML markup and holds no further logic.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    /// <summary>
    /// Interaction logic for CustomerUpdateBatchWindow.xaml
    /// </summary>
    public partial class CustomerUpdateBatchWindow : Window
    {
        public CustomerUpdateBatchWindow()
        {
            // Builds the elements declared in the XAML; code that reads named elements must run
            // only after this call.
            InitializeComponent();
        }


    }
}
