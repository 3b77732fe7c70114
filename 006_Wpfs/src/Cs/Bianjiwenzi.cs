/*
 * A text box that shows focus by colour, selects all its text on focus, and lets Return and the
 * arrow keys move focus between fields. The bianji field holds three states: 0 unfocused, 1
 * focused with the text selected, and 2 editing after a click inside the focused box. The mouse,
 * focus and key handlers read and set that state together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Wpfs.Cs
{
    public class Bianjiwenzi : TextBox
    {
        private int bianji;
        /// <summary>
        /// These brushes are shared by every instance: white on deep sky blue while focused, and
        /// black on transparent otherwise.
        /// </summary>
        private static Brush jiaodianqianjing = Brushes.White;
        private static Brush jiaodianbeijing = Brushes.DeepSkyBlue;
        private static Brush qianjing = Brushes.Black;
        private static Brush beijing = Brushes.Transparent;

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // A press on an unfocused box only gives it focus and is marked handled, so the
            // selection made in OnGotFocus stays. A press on a box that already has focus switches
            // to editing.
            if (bianji == 0)
            {
                this.Focus();
                e.Handled = true;
            }
            else
            {
                bianji = 2;
            }
        }
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            this.Background = jiaodianbeijing;
            this.Foreground = jiaodianqianjing;
            this.SelectAll();
            bianji = 1;
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            this.Background = beijing;
            this.Foreground = qianjing;
            bianji = 0;
            base.OnLostFocus(e);
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            }
            else
            {
                // While editing, Up, Left and Right go on to the base text box and move the caret
                // instead of focus.
                if (bianji == 2)
                {
                    return;
                }
                if (e.Key == Key.Up)
                {
                    e.Handled = true;
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                }
                else if (e.Key == Key.Left)
                {
                    e.Handled = true;
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Left));
                }
                else if (e.Key == Key.Right)
                {
                    e.Handled = true;
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
                }
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
