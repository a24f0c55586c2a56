// Stand-in for DevExpress.XtraBars.LinksInfo (DevExpress WinForms): the designer's link list; each entry becomes a link of its owner.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        private readonly BarItemLinkCollection mLinks;

        internal LinksInfo(BarItemLinkCollection aLinks)
        {
            mLinks = aLinks;
        }

        public void AddRange(LinkPersistInfo[] aInfos)
        {
            foreach (LinkPersistInfo info in aInfos)
                Add(info);
        }

        protected override void InsertItem(int aIndex, LinkPersistInfo aInfo)
        {
            base.InsertItem(aIndex, aInfo);
            BarItemLink link = mLinks.LinkInsert(null, aInfo.Item);
            link.BeginGroup = aInfo.BeginGroup;
            link.Visible = aInfo.Visible;
            if ((aInfo.UserDefine & BarLinkUserDefines.Width) != 0) link.Width = aInfo.Width;
        }
    }
}
