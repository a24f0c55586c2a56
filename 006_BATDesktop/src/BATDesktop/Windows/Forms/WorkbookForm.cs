/*
 * Hosts a report Designer that fills the whole form for one workbook, and marks the workbook dirty
 * and raises EventWorkbookChanged when the designer reports a configuration change after data has
 * loaded. DataInit hands the designer the workbook's report, report version and cube info. The
 * first call to Initialize loads the data once and stores any failure in ExceptionOnShown instead
 * of throwing it. Dispose deinitializes the designer and then, on a background thread, has
 * SecurityManager close processes for an octAS connection of the workbook's cube.
 */
namespace BATDesktop.Windows.Forms
{
	using FormsFramework.Windows.Forms;

	#region

	using System;
	using System.ComponentModel;
	using System.Threading;
	using System.Windows.Forms;
	using LorsaZo;
	using LorsaZo.Windows.Forms;
	using FrameworkBase.Utils;
	using BATDesktop.Business;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Security;
	using LorsaZo.Windows.Forms.ReportDesigner;

	#endregion

	public partial class WorkbookForm : AdvancedForm
	{

		#region Private Members

		private bool _closeForce = false;
		private Designer _designer = null;
		private Exception _exceptionOnShown = null;
		private WorkbookXBO _workbook = null;
		/// <summary>
		/// Set only after DataLoad succeeds in Init; until then the designer's change notifications
		/// are ignored, so edits made while loading do not mark the workbook dirty.
		/// </summary>
		private bool _dataInit = false;
		private bool _wasShown = false;
		
		/// <summary>
		/// Makes Init, the data load and dirty check, run on the first Initialize call only.
		/// </summary>
		private bool _firstInit = true;


		#endregion

		#region Public Properties

		public bool CloseForce 
		{
			get 
			{
				return this._closeForce;
			}
			set 
			{
				this._closeForce = value;
			}
		}

		public System.Exception ExceptionOnShown
		{
			get
			{
				return this._exceptionOnShown;
			}
		}

		/// <summary>
		/// False when there is no workbook, for example after Dispose has cleared it.
		/// </summary>
		public bool ReadOnly 
		{
			get 
			{
				if (this._workbook == null)
					return false;
				else
					return this._workbook.IsReadOnly;
			}
			
		}

		public bool WasShown 
		{
			get 
			{
				return _wasShown;
			}

			private set 
			{
				this._wasShown = value;
			}
		}

		public event EventHandler EventWorkbookChanged 
		{
			add 
			{
				Events.AddHandler(_eventWorkbookChanged, value);
			}
			remove 
			{
				Events.RemoveHandler(_eventWorkbookChanged, value);
			}
		}

		#endregion

		public WorkbookForm(WorkbookXBO aWorkbook, FormsFramework.Common.Module.ModuleBarInfo aBarInfo)
		{
			InitializeComponent();

			this.SuspendLayout();

			try
			{
				this._workbook = aWorkbook;
				this._designer = new Designer(
						new FormsFramework.Common.Module.ModuleShowInfo(
						aBarInfo,
						this,
						false));
				
				this._designer.EventReportChanged += new EventHandler<LorsaZo.Windows.Forms.ReportDesigner.EventArguments.EventArgsPageChanged>(
											(object sender, LorsaZo.Windows.Forms.ReportDesigner.EventArguments.EventArgsPageChanged e) =>
													{
                                                        // The dirty mark and event happen only while the
                                                        // workbook is not yet dirty, so many changes raise
                                                        // the event once until dirtiness is cleared
                                                        // elsewhere, but the reanalysis thread starts on
                                                        // every configuration change.
                                                        if (this._dataInit)
                                                        {
                                                            if (e.ConfigurationChanged)
                                                            {
                                                                if (!this._workbook.IsDirty)
                                                                {
                                                                    this._workbook.DirtyMark();
                                                                    this.DoEventWorkbookChanged();
                                                                }

                                                                new Thread(new ThreadStart(ThreadProcCpu)).Start();
                                                            }
                                                        }
													});
				
				this._designer.Dock = DockStyle.Fill;
                this._designer.Text = this._workbook.GetDisplayName();
				this.Controls.Add(this._designer);

				this.Text = this._workbook.GetDisplayName();
			}
			finally
			{
				this.ResumeLayout(true);
			}
		}

		#region FireEvent

		private static readonly object _eventWorkbookChanged = new object();

		/// <summary>
		/// Handlers live in the component's Events list under the static key; with no subscribers
		/// nothing is raised.
		/// </summary>
		private void DoEventWorkbookChanged()
		{
			if (Events[_eventWorkbookChanged] != null)
				((EventHandler)Events[_eventWorkbookChanged])(this, new EventArgs());
		}

		#endregion


		#region Private Methods

		private void Init()
		{
			try
			{
				this.SuspendLayout();
				
				this._designer.DataLoad();

				this._dataInit = true;

				// A workbook or cube info that is already dirty when loaded is marked again and
				// the event raised, so listeners learn of pending changes right away.
				if (this._workbook.IsDirty || this._workbook.CubeInfo.IsDirty)
				{
					this._workbook.DirtyMark();
					this.DoEventWorkbookChanged();
				}
			}
			catch(Exception error)
			{
				// The error is kept rather than rethrown; callers check ExceptionOnShown after
				// initializing.
				this._exceptionOnShown = error;
			}
			finally
			{
				this.ResumeLayout();
			}
		}

		#endregion

		#region Overrides

		protected override void OnShown(EventArgs aEventArgs)
		{
			base.OnShown (aEventArgs);
			this._wasShown = true;
		}

		protected override void Dispose(bool aDisposing)
		{
			try 
			{
				this.SuspendLayout();

				if (aDisposing == true)
				{
					// Clean up
					this.Deinitialize();

					this._designer = null;
					
					if(components != null)
					this.components.Dispose();

					// Captured in a local because _workbook is set to null below, possibly before
					// the background thread reads it.
					WorkbookXBO theWorkbook = this._workbook;

					new Thread(new ThreadStart(
						delegate 
						{
							try
							{
								if (theWorkbook != null)
								{
									if (theWorkbook.CubeInfo != null)
									{
										// Only connections of type octAS get their processes
										// closed; any exception inside the thread is swallowed.
										if (theWorkbook.CubeInfo.ConnectionType == OlapConnectionType.octAS)
										{
											SecurityManager.Instance.ProcessesForConnectionClose(theWorkbook.CubeInfo.ConnectionInfoGet(), theWorkbook.CubeInfo.DB);
										}
									}
								}
							}
							catch {}
						}
						)).Start();

					this._workbook = null;
				}

			}
			finally 
			{
				// Runs even when cleanup above throws, followed by a relayout and a forced garbage
				// collection.
				base.Dispose (aDisposing);
				this.ResumeLayout(true);
				this.PerformLayout();
				SystemUtils.AdvancedGarbageCollect();
			}
		}

		#endregion

		#region Public Methods

		public void ControlsInit()
		{
			this._designer.ControlsInit();
		}

		public void DataInit(ASAccessInfo aAccessInfo)
		{
			this._designer.DataInit(
				aAccessInfo,
				this._workbook.Report.ReportVersion, 
				this._workbook.CubeInfo, 
				this._workbook.Report);
		}

		public void Deinitialize() 
		{
            // The designer is null after Dispose, so this check lets Deinitialize be called again
            // without touching it.
            if (this._designer != null)
			    this._designer.Deinitialize();
		}

		public void Initialize()
		{
			this._designer.Initialize();

			if(_firstInit)
			{
				this.Init();
				_firstInit = false;
			}
		}

		public void SaveAllPages() 
		{
			this._designer.SaveAll();
		}

		internal WorkbookXBO GetWorkbook() 
		{
			return this._workbook;
		}

		public void SettingsChange() 
		{
			this._designer.SettingsChange();
		}

		#endregion

	}
}
