using System.Windows;
using System.Windows.Controls;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Ui;
using Alvovio.Diag.Ui.Net3;


namespace Alvovio.Diag.Products
{
    /// <summary>
    /// Interaction logic for TestingCert.xaml
    /// </summary>
    public partial class TestingCert : Window
    {
        public TestingCert()
        {
            InitializeComponent();
        }
    }
}
