// Stand-in for the outside library AbGui: a host for the form currently shown.
using System.Windows.Controls;

namespace AbGui
{
    public class CustomizedFormSwitcher : ContentControl
    {
    }
}
