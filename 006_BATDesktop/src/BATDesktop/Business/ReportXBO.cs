/*
 * Report type whose drill-through row limit is read from AppPreferences each time it is asked for.
 */
using System;
using LorsaZo.Business.XML;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class ReportXBO : ReportXBOBase<ReportVersionXBO>
	{
		public ReportXBO()
		{ }

	    public override int DrillThroughMaxRows
	    {
	        get { return AppPreferences.GetDrillthroughMaxRows(); }
	    }
	}
}
