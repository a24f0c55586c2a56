/*
 * Provides one process-wide DevExpress tooltip controller that shows SuperTips. The static
 * constructor creates the only instance and sets its controller's tooltip type. The static
 * DefaultController property returns that instance's controller.
 */
using System.ComponentModel;
using DevExpress.Utils;

namespace FormsFramework.Windows.Forms
{
    [ToolboxItem(false)]
    public sealed class AdvancedDefaultToolTipController : DefaultToolTipController
    {
		#region Static Constructor
		static AdvancedDefaultToolTipController()
		{
			// This must come before the next line, because DefaultController reads sController.
			// Swapping the two lines would dereference null.
			sController = new AdvancedDefaultToolTipController();
			DefaultController.ToolTipType = ToolTipType.SuperTip;
		}
		#endregion Static Constructor

		#region Private Constructors
		private AdvancedDefaultToolTipController()
		{
		}
        #endregion Private Constructors

        #region Public Static Properties
        /// <summary>
        /// Reading this property first runs the static constructor, so SuperTip is already set on
        /// the returned controller.
        /// </summary>
        public static ToolTipController DefaultController
        {
            get { return sController.DefaultController; }
        }
        #endregion Public Static Properties

        #region Fields
        static private DefaultToolTipController sController;
        #endregion Fields
    }

}
