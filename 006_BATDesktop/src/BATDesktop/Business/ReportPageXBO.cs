/*
 * Report page type tied to this application, with constructors only.
 */
using System;
using LorsaZo.Business.XML;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class ReportPageXBO : ReportPageXBOBase
	{
		public ReportPageXBO()
		{ }

		public ReportPageXBO(int id)
			: base(id)
		{ }
	}
}
