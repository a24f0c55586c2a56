// Stand-in for DevExpress.XtraBars.BarShortcut (DevExpress WinForms): the key combination of a bar item.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarShortcut
    {
        public BarShortcut(Keys aKey)
        {
            Key = aKey;
        }

        public Keys Key { get; private set; }

        public override string ToString()
        {
            return new KeysConverter().ConvertToString(Key);
        }
    }
}
