using System.Windows.Forms;
using DevExpress.XtraGrid;
using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.DMC
{
    /// <summary>
    /// Grid of a BusinessCollectionDMC: shows the business collection through its BusinessGridView
    /// and can stop passing mouse moves on while the edit form opens.
    /// </summary>
    internal sealed class DMCGridControl : GridControl
    {
        private bool bolMouseMoveBlocked;

        /// <summary>
        /// While blocked, mouse moves start no drag and change no tooltip.
        /// </summary>
        public void BlockMouseMove(bool aBlock)
        {
            bolMouseMoveBlocked = aBlock;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!bolMouseMoveBlocked)
                base.OnMouseMove(e);
        }

        /// <summary>
        /// Binds the collection to the grid's views.
        /// </summary>
        public void ViewCollectionSet(IBusinessCollection aDataSource)
        {
            DataSource = aDataSource;
        }

        /// <summary>
        /// Lets the views build themselves over the bound data.
        /// </summary>
        public void ViewsInitialize()
        {
            ForceInitialize();
        }
    }
}
