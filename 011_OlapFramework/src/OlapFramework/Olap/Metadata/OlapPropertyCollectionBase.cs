using System;
using System.Xml;
using System.Collections.Generic;

using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Základní kolekce vlastností metadatových objektů.
	/// </summary>
	public abstract class OlapPropertyCollectionBase : OlapMetadataCollectionBase, IOlapCube, IOlapDataBase, IOlapDimension, IOlapHierarchy, IOlapLevel
	{
		private	string		_Cube;
		private string		_Database;
		private	string		_Dimension;
		private string		_Hierarchy;
		private string		_Level;

		/// <summary>
		/// These five names are sent as the fetch parameters. The XML constructor does not set
		/// them, so they stay null after restoring from XML.
		/// </summary>
		protected OlapPropertyCollectionBase (OlapConnectionInfo aConnectionInfo, Type aItemType, string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel) : base (aConnectionInfo, aItemType)
		{
			_Database		= aDatabase;
			_Cube			= aCube;
			_Dimension		= aDimension;
			_Hierarchy		= aHierarchy;
			_Level			= aLevel;
		}

		protected OlapPropertyCollectionBase (OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base (aConnectionInfo, aXmlNode)
		{
		}

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata	parameterMetadata	= base.FetchProcessBegin();

			parameterMetadata.RequestKind	= OlapRequestKind.orProperties;
			// Each value is added even when it is null.
			parameterMetadata.Parameters.Add ("Database", _Database);
			parameterMetadata.Parameters.Add ("Cube", _Cube);
			parameterMetadata.Parameters.Add ("Dimension", _Dimension);
			parameterMetadata.Parameters.Add ("Hierarchy", _Hierarchy);
			parameterMetadata.Parameters.Add ("Level", _Level);

			return parameterMetadata;
		}

		protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
		{
			// Clearing first makes a refetch replace the contents instead of appending to them.
			Clear ();

			// Mohou být načteny neslučitelné levely. V rámci atributu PROPERTY_TYPE neexistjí levely, tj. ani
			// hierarchie. Proto je potřeba načtené vlastnosti ještě přesně odfiltrovat a pak naplnit kolekci
			List<OlapMetadataObjectBase>		result	= ResultCollectionPrepare (aDataPortalResult);
			
			base.Capacity	= result.Count;

			// Klíče u vlastností nemají další význam jako např. u levelů, kdy klíč označuje úroveň levelu
			// v hierarchii. Proto je tyto klíče možné vytvořit postupně v pořadí, v jakém jsou vlastnosti
			// přidávány do kolekce.
			int					i	= 0;
			
			// Every result item must be an OlapPropertyObjectBase or the cast throws. Keys count
			// only kept items, so with three results where the second is pvtUnknown the keys are
			// "0" and "1".
			foreach (OlapMetadataObjectBase item in result)
			{
				// Pokud je to vlastnost a ne level (což nesmí nastat), tak ji přidáme do kolekce vlastnosti
				if (((OlapPropertyObjectBase)item).PropertyValueType != OlapPropertyValueType.pvtUnknown)
				{
					base.Add (i++.ToString (), item);
				}
			}
		}

		protected override bool EndAdd
		{
			get { return true; }
		}

		protected override string XmlNodeName
		{
			get { return "Properties"; }
		}

		/// <summary>
		/// Read-only vlastnost, popisuje cubu metadatového objektu.
		/// </summary>
		public string Cube
		{
			get	{ return _Cube; }
		}

		/// <summary>
		/// Read-only vlastnost, popisuje databázi metadatového objektu.
		/// </summary>
		public string Database
		{
			get	{ return _Database; }
		}

		/// <summary>
		/// Read-only vlastnost, popisuje dimenzi metadatového objektu.
		/// </summary>
		public string Dimension
		{
			get	{ return _Dimension; }
		}

		/// <summary>
		/// Read-only vlastnost, popisuje hierarchii metadatového objektu.
		/// </summary>
		public string Hierarchy
		{
			get	{ return _Hierarchy; }
		}

		/// <summary>
		/// Read-only vlastnost, popisuje level metadatového objektu.
		/// </summary>
		public string Level
		{
			get { return _Level; }
		}

	}
}
