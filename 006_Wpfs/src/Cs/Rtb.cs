/*
 * A rich text box with a routed command, MQingcu, bound in each instance's constructor, that
 * removes every block from the document.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Wpfs.Cs
{
    public class Rtb : RichTextBox
    {
        public static RoutedUICommand MQingcu = new RoutedUICommand("清除", "MQingcu", typeof(Rtb));
        public Rtb() 
        {
            this.CommandBindings.Add(new CommandBinding(MQingcu, qingcu_Executed, qingcu_CanExecute));
        }

        private void qingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Document.Blocks.Clear();
        }
        private void qingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only while the document holds at least one block.
            e.CanExecute = Document.Blocks.Count>0;
        }
    }
}
