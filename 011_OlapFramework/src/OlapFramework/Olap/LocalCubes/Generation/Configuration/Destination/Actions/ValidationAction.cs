/*
 * Runs only the validation step of local cube generation. It binds the destination item's source
 * server to the context's AMO server, validates the item and keeps the resulting report.
 */
using System;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions
{
	[Serializable]
	public class ValidationAction : ActionBase
	{
		private readonly DestinationServerItem _LCServer;
		private ValidationReport _Report;

		public ValidationAction(DestinationServerItem aLCServer)
			: base(aLCServer.SourceServer.ServerName, aLCServer.SourceServer.ServerVersion)
		{
			_LCServer = aLCServer;
		}
		
		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			SourceServerItem lcServerSource = _LCServer.SourceServer;
			lcServerSource.Server = aContext.AMOServer;
			// Writeback-only items are not validated, so Report stays null for them.
			if (!_LCServer.WritebackOnly)
			{
				var validationArgs = new ValidationArgs(null);
			    ((IValidatable)_LCServer).Validate(validationArgs);
			    _Report = validationArgs.Report;
			}
		}

		public ValidationReport Report
		{
			get { return _Report; }
		}
	}
}
