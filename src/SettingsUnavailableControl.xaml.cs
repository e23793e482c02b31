/*
 * Code-behind for the placeholder control, which only loads its XAML content; the tool window
 * shows it without an open solution.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace AssemblyInfoEditor
{
    /// <summary>
    /// Interaction logic for SettingsUnavailableControl.xaml
    /// </summary>
    public partial class SettingsUnavailableControl : UserControl
    {
        public SettingsUnavailableControl()
        {
            InitializeComponent();
        }
    }
}
