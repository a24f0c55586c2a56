/*
 * Workbook of CubeInfoXBO connections and ReportXBO reports. Its display name is the file name
 * once a path is set, and otherwise an in-memory caption.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LorsaZo.Business.XML;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class WorkbookXBO : WorkbookXBOBase<CubeInfoXBO, ReportXBO>
	{
		private const string NEW_WORKBOOK_CAPTION = "Untitled";

		/// <summary>
		/// Neither serializer writes this field.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		private string _WorkbookCaption = NEW_WORKBOOK_CAPTION;

		public WorkbookXBO()
		{ }

		public string GetDisplayName()
		{
            // The file name wins, for example "...\Budget.xml" gives "Budget".
            if (!string.IsNullOrEmpty(XmlFilePath))
                return Path.GetFileNameWithoutExtension(XmlFilePath);
            return _WorkbookCaption;
		}

        public void SetCaption(string caption)
        {
            _WorkbookCaption = caption;
        }
	}
}
