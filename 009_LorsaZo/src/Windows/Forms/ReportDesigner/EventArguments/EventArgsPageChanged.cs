using System;

// EventArgsPageChanged.cs - Enthält die Klasse EventArgsPageChanged (als Teil von LorsaZo.Windows.Forms.ReportDesigner.EventArguments)

namespace LorsaZo.Windows.Forms.ReportDesigner.EventArguments
{
	/// <summary>
	/// EventArgs-Klasse für das Seiten in Dokumentvorlagen geändert werden
	/// </summary>
	public class EventArgsPageChanged : EventArgs
	{
		#region -- Felder ---------------------------------------

		/// <summary>
		/// Konfiguration geändert -> Vorlage zu speichern
		/// </summary>
		private readonly bool mConfigurationChanged;

		/// <summary>
		/// Wiederholen möglich?
		/// </summary>
		private readonly bool? mCanRedo;

		/// <summary>
		/// Rückgänging möglich?
		/// </summary>
		private readonly bool? mCanUndo;

		#endregion

		#region -- Konstruktoren ---------------------------------------

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="aConfigurationChanged">Konfiguration geändert?</param>
		/// <param name="aCanRedo">Wiederholen möglich?</param>
		/// <param name="aCanUndo">Rückgänging möglich?</param>
		public EventArgsPageChanged (bool aConfigurationChanged, bool? aCanRedo, bool? aCanUndo)
		{
			// All three values are fixed here and cannot change afterwards, so every handler of
			// one event sees the same state.
			mConfigurationChanged = aConfigurationChanged;
			// Null is stored as given and not turned into false. Handlers must tell null apart
			// from false for redo and undo.
			mCanRedo = aCanRedo;
			mCanUndo = aCanUndo;
		}

		#endregion

		#region -- Properties ---------------------------------------

		/// <summary>
		/// Konfiguration wurde geändert - zu speichern
		/// </summary>
		public bool ConfigurationChanged 
		{
			get
			{
				return mConfigurationChanged;
			}
		}

		/// <summary>
		/// 'Wiederholen' verfügbar?
		/// </summary>
		public bool? CanRedo
		{
			get
			{
				// Can return null as well as true or false.
				return mCanRedo;
			}
		}

		/// <summary>
		/// 'Rückgängig' verfügbar?
		/// </summary>
		public bool? CanUndo
		{
			get
			{
				return mCanUndo;
			}
		}

		#endregion
	}
}
