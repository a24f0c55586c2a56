/*
 * Represents one aggregation inside an aggregation design, holding a collection of per-dimension
 * entries and the logic to copy and validate it. It sits under an AggregationDesign, which sits
 * under a MeasureGroup, then a Cube, a Database and a Server, and each Parent* accessor climbs
 * that chain one IModelComponent.Parent step at a time. The OrNull forms return null at the first
 * missing link, and the OrException forms throw, naming the type of the missing level. Clone and
 * the ICloneable form both create a new Aggregation and fill it through CopyTo.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation"]/*' />
    [
    Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(System.ComponentModel.Design.IDesigner)),
    Guid("7BA79D5E-87D3-4842-905E-DFBDA0949FBC"),
    ]
    public sealed class Aggregation : NamedComponent, ICloneable
    {
        /// <summary>
        /// Created once by Initialize from either constructor and never reassigned, so Dimensions
        /// is never null after construction.
        /// </summary>
        AggregationDimensionCollection dimensions;

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Aggregation"]/*' />
        public Aggregation()
        {
            Initialize();
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Aggregation1"]/*' />
        public Aggregation(string name, string id) : base(name, id)
        {
            // Like the parameterless constructor, but name and id go to the base first.
            Initialize();
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Clone"]/*' />
        public Aggregation Clone()
        {
            // Builds a fresh Aggregation and fills it; the cast changes nothing because CopyTo
            // already returns Aggregation.
            return (Aggregation) CopyTo(new Aggregation());
        }        
        
        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.CopyTo"]/*' />
        public Aggregation CopyTo(Aggregation obj)
        {
            // Base state is copied first, then the dimensions go through the collection's CopyTo
            // into obj's own Dimensions, which has no setter, so obj keeps its own collection
            // object. CopyTo is public, so it can also fill an existing Aggregation, and it
            // returns obj.
            base.CopyTo(obj);
            Dimensions.CopyTo((ModelComponentCollection)obj.Dimensions);            
            return obj;
        }
        
        private void Initialize()
        {
            dimensions = new AggregationDimensionCollection(this);
        }

        object ICloneable.Clone()
        {
            // Gives the same result as the typed Clone, returned as object.
            return CopyTo(new Aggregation());
        }
        
        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Validate"]/*' />
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            Debug.Assert(errors != null);
            
            // If the inherited check fails, no dimension is validated and false is returned at
            // once.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }

            // The count snapshot means only errors added by the dimension checks decide the
            // result: with 2 errors on entry and one dimension adding 1, the count reaches 3 and
            // the method returns false.
            int errorCount = errors.Count;
            // Every dimension is validated even after one fails, so all their errors are gathered
            // in one pass; each call's own return value is ignored, and the count comparison
            // stands in for it.
            foreach (AggregationDimension item in this.Dimensions)
            {
                item.Validate(errors, includeDetailedErrors, serverEdition);
            }
                                  
            return errorCount == errors.Count;
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Dimensions"]/*' />
        [
        XmlArray, XmlArrayItem("Dimension"),
        Browsable(false)        
        ]
        public AggregationDimensionCollection Dimensions
        {
            get
            {
                return dimensions;
            }
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.Parent"]/*' />
        [
        Browsable(false),
        XmlIgnore
        ]
        public AggregationDesign Parent
        {
            get
            {
                // Returns null when there is no parent rather than throwing; a parent that is not
                // an AggregationDesign fails in the cast in ParentOrNull.
                return ParentOrNull;
            }
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.ParentCube"]/*' />
        [
        Browsable(false),
        XmlIgnore
        ]
        public Cube ParentCube
        {
            get
            {
                return ParentCubeOrNull;
            }
        }

        internal Cube ParentCubeOrException
        {
            get
            {
                // Three checked steps, design to measure group to cube. The exception names the
                // first level found missing, so a design with no measure group reports
                // MeasureGroup.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                return (Cube)parent;
            }
        }

        internal Cube ParentCubeOrNull
        {
            get
            {
                // Design and measure group are null-checked; a measure group without a parent
                // casts null to Cube and still returns null.
                IModelComponent parent = Parent;
                
                if (parent == null)
                {
                    return null;
                }

                parent = parent.Parent;                
                if (parent == null)
                {
                    return null;
                }

                return (Cube)parent.Parent;
            }
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.ParentDatabase"]/*' />
        [
        Browsable(false),
        XmlIgnore
        ]
        public Database ParentDatabase
        {
            get
            {
                return ParentDatabaseOrNull;
            }
        }

        internal Database ParentDatabaseOrException
        {
            get
            {
                // Four checked steps; the last cast assumes the cube's parent is a Database.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                return (Database)parent;
            }
        }

		internal Database ParentDatabaseOrNull
		{
			get
			{
				// Same four-level walk as the exception form, returning null at any missing level.
				IModelComponent parent = Parent;
				if (parent == null)
				{
					return null;
				}

				parent = parent.Parent;
				if (parent == null)
				{
					return null;
				}

				parent = parent.Parent;
				if (parent == null)
				{
					return null;
				}
			
				return (Database)parent.Parent;
			}
		}

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.ParentMeasureGroup"]/*' />
        [
        Browsable(false),
        XmlIgnore
        ]
        public MeasureGroup ParentMeasureGroup
        {
            get
            {
                return ParentMeasureGroupOrNull;
            }
        }

        internal MeasureGroup ParentMeasureGroupOrException
        {
            get
            {
                // Two checked steps; the type named in the exception is the level that was null.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                return (MeasureGroup)parent;
            }
        }

        internal MeasureGroup ParentMeasureGroupOrNull
        {
            get 
            {
                // Only the design is null-checked; a design with no parent yields null through the
                // cast.
                IModelComponent parent = Parent;

                if (parent == null)
                {
                    return null;
                }

                return (MeasureGroup)parent.Parent;
            }
        }

        internal AggregationDesign ParentOrException
        {
            get
            {
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    // Throws naming AggregationDesign when the aggregation has no parent.
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                }

                return (AggregationDesign)parent;
            }
        }

        internal AggregationDesign ParentOrNull
        {
            get 
            {             
                // The assertion runs only in debug builds; in release, a parent of another type
                // makes the direct cast throw InvalidCastException.
                Debug.Assert(base.Parent == null || base.Parent is AggregationDesign);                
                return (AggregationDesign)base.Parent;
            }
        }

        /// <include file='doc\Aggregation.uex' path='docs/doc[@for="Aggregation.ParentServer"]/*' />
        [
        Browsable(false),
        XmlIgnore
        ]
        public Server ParentServer
        {
            get
            {
                return ParentServerOrNull;
            }
        }

        internal Server ParentServerOrException
        {
            get
            {
                // Five levels, each checked so the exception names the exact missing type:
                // AggregationDesign, MeasureGroup, Cube, Database, then Server.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }

                return (Server)parent;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                // Walks four checked levels and casts the fifth, so a database without a parent
                // returns null rather than throwing.
                IModelComponent parent = Parent;
                
                if (parent == null)
                {
                    return null;
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    return null;
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    return null;
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    return null;
                }

                return (Server)parent.Parent;
            }
        }
    }
}
