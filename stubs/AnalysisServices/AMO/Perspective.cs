// Stand-in for the AMO core (Microsoft.AnalysisServices): Perspective, a perspective of a cube.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A perspective of a cube.</summary>
    public sealed class Perspective : MajorObject, IMajorObject, ICloneable
    {
        /// <summary>Creates an object without ID and name.</summary>
        public Perspective()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public Perspective(string name) : base(name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public Perspective(string name, string id) : base(name, id)
        {
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new Cube Parent
        {
            get { return (Cube)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal Cube ParentOrNull
        {
            get { return (Cube)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal Cube ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return (Cube)base.Parent;
            }
        }

        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        private PerspectiveBody Body
        {
            get { return (PerspectiveBody)base.Body; }
        }

        /// <summary>The actions.</summary>
        public PerspectiveActionCollection Actions
        {
            get { return Body.actions; }
        }

        /// <summary>The calculations.</summary>
        public PerspectiveCalculationCollection Calculations
        {
            get { return Body.calculations; }
        }

        /// <summary>The dimensions.</summary>
        public PerspectiveDimensionCollection Dimensions
        {
            get { return Body.dimensions; }
        }

        /// <summary>The kpis.</summary>
        public PerspectiveKpiCollection Kpis
        {
            get { return Body.kpis; }
        }

        /// <summary>The measure groups.</summary>
        public PerspectiveMeasureGroupCollection MeasureGroups
        {
            get { return Body.measureGroups; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return Body.translations; }
        }
        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new Perspective();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion

        #region IMajorObject
        void IMajorObject.CreateBody()
        {
            body = new PerspectiveBody(this);
        }
        #endregion
    }
}
