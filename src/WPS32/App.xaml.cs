using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace WPS32
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
