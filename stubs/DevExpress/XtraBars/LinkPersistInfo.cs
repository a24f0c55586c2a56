// Stand-in for DevExpress.XtraBars.LinkPersistInfo (DevExpress WinForms): designer description of one link of a bar or menu.
namespace DevExpress.XtraBars
{
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem aItem) : this(aItem, false)
        {
        }

        public LinkPersistInfo(BarItem aItem, bool aBeginGroup) : this(BarLinkUserDefines.None, aItem, null, aBeginGroup, true, true, 0)
        {
        }

        public LinkPersistInfo(BarLinkUserDefines aUserDefine, BarItem aItem, string aCaption, bool aBeginGroup, bool aMostRecentlyUsed, bool aVisible, int aWidth)
        {
            UserDefine = aUserDefine;
            Item = aItem;
            Caption = aCaption;
            BeginGroup = aBeginGroup;
            Visible = aVisible;
            Width = aWidth;
        }

        public BarLinkUserDefines UserDefine { get; set; }
        public BarItem Item { get; set; }
        public string Caption { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
    }
}
