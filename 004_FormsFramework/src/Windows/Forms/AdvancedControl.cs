/*
 * A plain WinForms Control subclass with an empty constructor and no added behaviour.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedControl : Control
    {
        #region Public Constructors

        public AdvancedControl()
        {
        }

        #endregion Public Constructors
    }
}
