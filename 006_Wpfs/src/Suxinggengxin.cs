/*
 * Gives subclasses such as Dian one protected call, Ongengxin, that raises PropertyChanged for a
 * named property.
 */
using System.ComponentModel; // 引入System.ComponentModel命名空间,用于提供属性更改通知

// 命名空间,用于组织和管理相关的类和接口
namespace Wpfs
{
    // Suxinggengxin类实现了INotifyPropertyChanged接口,用于在属性值改变时通知其他代码
    public class Suxinggengxin : INotifyPropertyChanged
    {
        // PropertyChanged事件用于在属性值改变时触发
        public event PropertyChangedEventHandler PropertyChanged;

        // Ongengxin方法用于触发PropertyChanged事件,通知其他代码有属性值改变
        protected void Ongengxin(string gaibianming)
        {
            // When no handler is attached, the call does nothing.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(gaibianming)); }
        }
    }
}
