/*
 * Holds the data shared by every page view: the measure collection, the page description and the
 * page name. Each is a plain get/set property with no checks, so it stays null until a caller
 * assigns it. ScatterPageData and TreeMapPageData add their view's own data on top.
 */
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Description;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using LorsaZo.Business.Settings;

namespace LorsaZo.Viewer
{
	//базовый класс для данных всех вьюшек
	public class PageDataBase
	{
		private LorsaZo.Olap.Designer.DesignerMeasureCollection fields;
		private LorsaZo.Windows.Forms.Description.PageDescription pageDescription;
		private string pageName;

		public PageDataBase()
		{ }

        public LorsaZo.Olap.Designer.DesignerMeasureCollection Measures
		{
			get { return fields; }
			set { fields = value; }
		}
		
		public PageDescription PageDescription
		{
			get { return pageDescription; }
			set { pageDescription = value; }
		}
		
		public string PageName
		{
			get { return pageName; }
			set { pageName = value; }
		}

	}
}
