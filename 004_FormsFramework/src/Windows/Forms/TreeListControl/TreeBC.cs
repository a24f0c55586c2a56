/*
 * Feeds a DevExpress tree list in virtual mode from a list of TreeBO objects. The tree asks for a
 * node's children, which are that node's Items list, and reads or writes cells by column caption.
 * Every node handed in must be a TreeBO, since each call casts it with as and then uses it.
 */
using System.ComponentModel;
using DevExpress.XtraTreeList;

namespace FormsFramework.Windows.Forms.TreeListControl {
    public class TreeBC : BindingList<TreeBO>, DevExpress.XtraTreeList.TreeList.IVirtualTreeListData {
        #region IVirtualTreeListData

        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo aInfo) {
            TreeBO TreeBO = aInfo.Node as TreeBO;
            // Items is created on first read, so a leaf gives an empty list rather than null.
            aInfo.Children = TreeBO.Items;
        }
        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo aInfo) {
            TreeBO TreeBO = aInfo.Node as TreeBO;
            // Only the ID, Caption and Checked captions are handled; any other column leaves
            // CellData unset.
            switch (aInfo.Column.Caption) {
                case @"ID":
                    aInfo.CellData = TreeBO.ID;
                    break;
                case @"Caption":
                    aInfo.CellData = TreeBO.Caption;
                    break;
                case @"Checked":
                    aInfo.CellData = TreeBO.Checked;
                    break;
            }
        }
        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo aInfo) {
            TreeBO TreeBO = aInfo.Node as TreeBO;
            switch (aInfo.Column.Caption) {
                case @"ID":
                    TreeBO.ID = aInfo.NewCellData;
                    break;
                case @"Caption":
                    // Incoming values are cast straight to the property types, so a Checked value
                    // that is not a bool throws.
                    TreeBO.Caption = (string)aInfo.NewCellData;
                    break;
                case @"Checked":
                    TreeBO.Checked = (bool)aInfo.NewCellData;
                    break;
            }
        }

        #endregion
    }
}
