/*
 * Wraps one OlapChartSettingsChanged value as event data; it is fixed in the constructor and only
 * read afterwards.
 */
using System;
using OlapFormsFramework.Windows.Forms.Grid.Charting;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsOlapChartSettingsChanged : EventArgs
	{
		private readonly OlapChartSettingsChanged settingsChanged;
		public EventArgsOlapChartSettingsChanged(OlapChartSettingsChanged aSettingsChanged)
		{
			settingsChanged = aSettingsChanged;
		}

		public OlapChartSettingsChanged SettingsChanged
		{
			get { return settingsChanged; }
		}
	}
}
