/*
 * Loads the markup and binds a MainViewModel built on this window.
 */
using System.Windows;

namespace PCUpdator
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainViewModel(this);
        }
    }
}
