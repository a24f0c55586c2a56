/*
 * A generic collection of report pages. When a page is added, the collection subscribes to that
 * page's delete, fetch and save events. Each handler sets UseFile to false, so these operations do
 * not use a file for a single page. The delete handler also marks the page as deleted and removes
 * it from the collection.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

using FrameworkBase;
using FrameworkBase.Utils;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.EventArgs;
using FrameworkBase.Exceptions;

namespace LorsaZo.Business.XML
{
	#region Declaration for attribute's: Serializable
	[Serializable()]
	#endregion
	public class ReportPagesXBCBase<TReportPage>
		: XmlBusinessCollectionBase, LorsaZo.Business.Interface.IReportPages
		where TReportPage : XmlBusinessObjectBase, LorsaZo.Business.Interface.IReportPage, new()
	{
		#region Constructor

		public ReportPagesXBCBase()
			: base(typeof(TReportPage))
		{
		}

		#endregion

		#region EventHandler

		private void _ReportPageDelete(IBusinessObject sender, XmlBusinessObjectEventArgs e)
		{
			//Страница отчета хранится не в файле.
			e.UseFile = false;
			//Переменные.
			FrameworkBase.Business.BusinessObjectBase lBusinessObject = (FrameworkBase.Business.BusinessObjectBase)sender;
			//Помечаем на удаление.
			DeletedMark(lBusinessObject);
			//Исключаем объект из коллекции.
			Remove(lBusinessObject);
		}
		/// <summary>
		/// Обработчик выполнения загрузки страницы отчета.
		/// </summary>
		private void _ReportPageFetch(IBusinessObject sender, XmlBusinessObjectEventArgs e)
		{
			// Only turns off file use; the fetch itself proceeds unchanged.
			e.UseFile = false;
		}

		/// <summary>
		/// Обработчик выполнения сохранения страницы отчета.
		/// </summary>
		private void _ReportPageSave(IBusinessObject sender, XmlBusinessObjectEventArgs e)
		{
			e.UseFile = false;
		}

		#endregion

		#region Misc

		/// <summary>
		/// Добавление объекта в коллекцию.
		/// </summary>
		public override void Add(int aKey, object aValue)
		{
			//Родительское действие
			base.Add(aKey, aValue);
			//Типизированный объект.
			TReportPage lReportPage = (TReportPage)aValue;
			//Подписка на события.
			lReportPage.EventDelete += new EventHandlerDelete(_ReportPageDelete);
			// These subscriptions happen after base.Add has stored the value.
			lReportPage.EventFetch += new EventHandlerFetch(_ReportPageFetch);
			lReportPage.EventSave += new EventHandlerSave(_ReportPageSave);
		}

		#endregion

		#region Properteis

		public int NonCustomPagesCount
		{
			get
			{
				// Always zero, whatever pages the collection holds.
				return 0;
			}
		}

		public override bool SupportsNewFeatures
		{
			get
			{
				return true;
			}
		}

		#endregion
	}
}
