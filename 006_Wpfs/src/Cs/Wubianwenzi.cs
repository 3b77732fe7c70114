using System.Windows;

namespace Wpfs.Cs
{
    /// <summary>
    /// A Bianjiwenzi without a border, used as a text box inside item layouts.
    /// </summary>
    public class Wubianwenzi : Bianjiwenzi
    {
        public Wubianwenzi()
        {
            BorderThickness = new Thickness(0);
        }
    }
}
