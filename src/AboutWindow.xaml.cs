/*
 * Code-behind for the about window; its constructor only loads the XAML layout.
 */
using System.Windows;

namespace Dots_And_Boxes
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
