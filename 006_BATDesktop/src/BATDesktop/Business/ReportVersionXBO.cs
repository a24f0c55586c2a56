/*
 * Report version holding ReportPagesXBC pages and a CalculatedMembersList.
 */
using System;
using LorsaZo.Business.XML;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class ReportVersionXBO : ReportVersionXBOBase<ReportPagesXBC, CalculatedMembersList>
	{
		public ReportVersionXBO()
		{ }
	}
}
