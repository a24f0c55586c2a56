/*
 * Carries the outcome of a roles restore: an error flag, a restore log, and an untyped ArrayList
 * of connection-removal info. Both collections are created on first property read, so callers
 * never see null, and neither has a setter; callers fill them in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameworkBase.Data;
using FrameworkBase.Log;


namespace OlapFramework.Olap.Security
{
	[Serializable]
	public class RolesRestoreInfo : XmlSerializableBase
	{
		private Boolean _HasErrors;
		private ArrayList _InfoForConnectionRemoval;
		private List<LogRecord> _RestoreLog;
		
		public RolesRestoreInfo() : base()
		{
		}
		
		public Boolean HasErrors
		{
			get
				{
					return this._HasErrors;
				}
			set
				{
					this._HasErrors = value;
				}
		}
        public ArrayList InfoForConnectionRemoval
        {
            get
                {
					return _InfoForConnectionRemoval ?? (_InfoForConnectionRemoval = new ArrayList());
                }
        }
        public List<LogRecord> RestoreLog
        {
            get
                {
					return _RestoreLog ?? (_RestoreLog = new List<LogRecord>());
                }
        }
	}
}
