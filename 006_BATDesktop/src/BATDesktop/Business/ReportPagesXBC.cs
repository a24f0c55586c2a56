/*
 * Collection of report pages, typed to ReportPageXBO.
 */
using System;
using LorsaZo.Business.XML;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class ReportPagesXBC : ReportPagesXBCBase<ReportPageXBO>
	{
		public ReportPagesXBC()
		{ }
	}
}
