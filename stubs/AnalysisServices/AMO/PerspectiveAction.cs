// Stand-in for the AMO core (Microsoft.AnalysisServices): PerspectiveAction, an action shown in a perspective.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>An action shown in a perspective.</summary>
    public sealed class PerspectiveAction : ModelComponent, ICloneable
    {
        #region Fields
        internal string actionID;
        #endregion

        /// <summary>Creates an empty object.</summary>
        public PerspectiveAction()
        {
        }

        /// <summary>Creates the object for the ID.</summary>
        public PerspectiveAction(string actionId)
        {
            actionID = actionId;
        }

        protected internal override string FriendlyName
        {
            get { return actionID; }
        }

        protected internal override string KeyForCollection
        {
            get { return actionID; }
        }

        /// <summary>The perspective the action is shown in.</summary>
        [XmlIgnore]
        public new Perspective Parent
        {
            get { return (Perspective)base.Parent; }
        }

        /// <summary>The action of the cube, or null.</summary>
        [XmlIgnore]
        public Action Action
        {
            get
            {
                Perspective perspective = Parent;
                Cube cube = perspective == null ? null : perspective.Parent;
                return cube == null ? null : cube.Actions.Find(actionID);
            }
        }

        /// <summary>Makes a copy.</summary>
        public PerspectiveAction Clone()
        {
            PerspectiveAction copy = new PerspectiveAction(actionID);
            CopyTo(copy);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
