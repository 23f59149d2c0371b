/*
 * Personal details view that filters what is typed into the real-name box and keeps list selection
 * changes from bubbling to enclosing controls.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solredex.CC.CarteManageUserControl
{
    /// <summary>
    /// PersonalInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalInfoControl : UserControl
    {
        public PersonalInfoControl()
        {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so marking it handled stops parent selectors from reacting
            // to this list's selection.
            e.Handled = true;
        }
        private void txt_Real_Name_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string pattern = "(?=[^一-龥])[\x00-\x80︰-\xffa0]";
            // PreviewTextInput fires before the TextBox inserts the text, so handling matching
            // input discards it.
            if (Regex.IsMatch(e.Text, pattern))
                e.Handled = true;
        }
    }
}
