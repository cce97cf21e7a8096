using System.Windows;

namespace _DCalc
{
    public partial class App : Application
    {
    }
}
