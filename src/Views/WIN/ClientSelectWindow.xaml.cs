/*
 * Lets the user pick a Customer in ClientGrid; OK copies its Id and Name into the two public
 * properties and then closes the dialog.
 */
using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// ClientSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ClientSelectWindow : Window
    {
        public ClientSelectWindow()
        {
            InitializeComponent();
        }

        public object ClientId { get; set; }

        public string ClientName { get; set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Models.Customer client = ClientGrid.SelectedItem as Models.Customer;
            if (client == null)
            {
                MessageBox.Show(Utils.Language.Get("Lang.PleaseSelectedOne"));
                return;
            }
            ClientId = client.Id;
            ClientName = client.Name;
            // Setting DialogResult closes the window and makes ShowDialog return true; with no row
            // selected, the dialog stays open instead.
            DialogResult = true;
        }
    }
}
