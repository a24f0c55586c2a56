/*
 * Event data holding the new and old sizes, fixed at construction; the constructor takes the new
 * size first.
 */
using System;
using System.Drawing;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsSizeChanged : EventArgs
	{
		private Size sizeNew;
		private Size sizeOld;
		public EventArgsSizeChanged(Size aSizeNew, Size aSizeOld)
		{
			sizeNew = aSizeNew;
			sizeOld = aSizeOld;
		}

		public Size SizeNew
		{
			get { return sizeNew; }
		}

		public Size SizeOld
		{
			get { return sizeOld; }
		}
	}
}
