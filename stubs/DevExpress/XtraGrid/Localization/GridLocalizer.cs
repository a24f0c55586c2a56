// Stand-in for DevExpress.XtraGrid.Localization.GridLocalizer (DevExpress WinForms): gives the grid's texts; Active may be replaced.
using System.Text.RegularExpressions;

namespace DevExpress.XtraGrid.Localization
{
    public class GridLocalizer
    {
        private static GridLocalizer sActive;

        public static GridLocalizer Active
        {
            get { return sActive ?? (sActive = new GridLocalizer()); }
            set { sActive = value; }
        }

        public virtual string Language
        {
            get { return "English"; }
        }

        /// <summary>The built-in text: the words of the id's name after its prefix.</summary>
        public virtual string GetLocalizedString(GridStringId aId)
        {
            return Regex.Replace(Regex.Replace(aId.ToString(), "^(Grid|Menu)", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
