/*
 * Validation cases check destination cube items and report the outcome in a ValidationCaseResult
 * that starts as success. When a dependency is missing, a case adds a message and raises a change
 * request through _ChangeRequestedRaise. That helper runs the selected action and returns whether
 * the case should go on; on false the case returns at once with the state the helper set. Any
 * exception becomes a failed result with the exception attached. The dimension and plain measure
 * cases report success without checking anything, and ManyToManyDimensionRmgdAction is an action
 * that deselects a measure group dimension and returns a stop status.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.MeasureGroupDimensionValidation.ManyToMany;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// Checks a many-to-many measure group dimension in two steps: the destination cube must have a
    /// usable intermediate measure group, and that group must share at least one dimension with the
    /// item's own measure group.
    /// </summary>
    class ManyToManyDimensionValidator : ValidationCaseBase
    {
        #region Fields
        /// <summary>
        /// Item under validation; its Parent must be the destination measure group and its
        /// Parent.Parent the destination cube, as the casts in _Execute assume.
        /// </summary>
        DestinationMeasureGroupDimensionItem item;
        #endregion
        #region Constructors
        public ManyToManyDimensionValidator(DestinationMeasureGroupDimensionItem item)
        {
            this.item = item;
        }
        #endregion
        #region IValidationCase Members
        internal override ValidationCaseResult _Execute()
        {
            ValidationCaseResult state = new ValidationCaseResult();
            state.State = ValidationCaseState.vcsSuccess;
            try
            {
                // If the parent chain or the source dimension is not of the expected type, these
                // casts throw, and the catch turns that into a failed result.
                ManyToManyMeasureGroupDimension source = (ManyToManyMeasureGroupDimension)this.item.SourceMeasureGroupDimension.Dimension;
                DestinationCubeItem destCube = (DestinationCubeItem)item.Parent.Parent;
                DestinationMeasureGroupItem destMG = (DestinationMeasureGroupItem)this.item.Parent;
                // Looked up by the source cube dimension name; used below only to skip that
                // dimension while searching for a shared one.
                DestinationDimensionItem intermediateDim = destCube.Dimensions.GetByName(this.item.SourceMeasureGroupDimension.Dimension.CubeDimension.Name);

                DestinationMeasureGroupItem intermediateMG = null;
                // The search repeats after every change request that returns true, so a change
                // that makes a matching measure group available is seen on the next pass; the loop
                // ends only on a match or when the helper returns false.
                while (intermediateMG == null)
                {
                    foreach (DestinationMeasureGroupItem mg in destCube.MeasureGroups)
                    {
                        // A candidate needs at least one measure that is not a distinct count and
                        // must be built from the measure group the many-to-many relation names;
                        // the first match in cube order wins.
                        if (mg.HasNonDistinctCountMeasures && mg.SourceMeasureGroup.MeasureGroupName == source.MeasureGroup.Name)
                        {
                            intermediateMG = mg;
                            break;
                        }
                    }
                    if (intermediateMG == null)
                    {
                        state.Messages.Add(string.Format("Intermediate measuregroup for '{0}' dimension is not found in destination database.", this.item.Name));
                        if (!this._ChangeRequestedRaise(new ManyToManyMGDMGChange(this.item), state)) return state;

                    }
                }

                // Looks for one dimension, other than the intermediate one, that both measure
                // groups use, compared by ID. Example: item group has Date and Customer
                // (intermediate), intermediate group has Date, so Date matches and the check
                // passes.
                bool intermediateDimensionExist = false;
                foreach (MeasureGroupDimension mgd in destMG.SourceMeasureGroup.MeasureGroup.Dimensions)
                {
                    if (mgd.Dimension.Name != intermediateDim.SourceDimension.DimensionName)
                    {
                        foreach (MeasureGroupDimension intermediateMGD in intermediateMG.SourceMeasureGroup.MeasureGroup.Dimensions)
                        {
                            if (mgd.Dimension.ID == intermediateMGD.Dimension.ID)
                            {
                                intermediateDimensionExist = true;
                                break;
                            }
                        }
                    }
                    // Leaves the outer loop as soon as one shared dimension is found.
                    if (intermediateDimensionExist) break;
                }

                if (!intermediateDimensionExist)
                {
                    state.Messages.Add(string.Format("Intermediate dimension for '{0}' dimension is not found in destination database.", this.item.Name));
                    // Unlike the measure group search, a true result here does not repeat the
                    // check; the case goes straight to the success message.
                    if (!this._ChangeRequestedRaise(new ManyToManyMGDDChange(this.item), state)) return state;
                }
                state.Messages.Add(string.Format("Successfully validated '{0}' dimension.", this.item.Name));
            }
            catch (Exception e)
            {
                state.State = ValidationCaseState.vcsFailed;
                state.Exception = e;
                state.Messages.Add(string.Format("Fatal error during '{0}' dimension validation.", this.item.Name));
            }
            return state;
        }
        /// <summary>
        /// _ChangeRequestedRaise
        /// </summary>
        protected bool _ChangeRequestedRaise(ChangeBase change, ValidationCaseResult state)
        {
            // Returns true to let the calling case continue and false to make it return now. No
            // selected action means failure. aesFailed means failure with the action's exception,
            // and aesStop means success. Any other action status continues.
            ChangeRequestResult result = this.ChangeRequestedRaise(change);
            // A chFailed status only records a message and the exception; whether the case stops
            // still depends on the selected action below.
            if (result.Status == ChangeStatus.chFailed)
            {
                state.Messages.Add(string.Format("'{0}' dimension validation failed.", item.Name));
                state.Exception = result.Exception;
            }
            if (result.SelectedAction == null)
            {
                state.State = ValidationCaseState.vcsFailed;
                return false;
            }
            ActionExecutionResultBase ar = result.SelectedAction.Execute();
            state.Messages.Add(ar.Message);

            switch (ar.Status)
            {
                case ActionExecutionStatus.aesFailed:
                    state.Exception = ar.Exception;
                    state.State = ValidationCaseState.vcsFailed;
                    return false;
                // A stop status means the action settled the issue itself (for example by removing
                // the dimension), so the case ends as success even though its check did not pass.
                case ActionExecutionStatus.aesStop:
                    state.Messages.Add(string.Format("Successfully validated '{0}' dimension.", item.Name));
                    state.State = ValidationCaseState.vcsSuccess;
                    return false;
            }
            return true;
        }

        #endregion
    }
    /// <summary>
    /// Checks that the intermediate dimension of a reference relationship is created in the
    /// destination cube; if not, the measure group dimension is removed by default.
    /// </summary>
    class ValidationCaseReferenceMeasureGroupDimension : ManyToManyDimensionValidator
    {
        /// <summary>
        /// Separate from the base class's private field; the constructor sets both to the same
        /// item.
        /// </summary>
        DestinationMeasureGroupDimensionItem item;
        public ValidationCaseReferenceMeasureGroupDimension(DestinationMeasureGroupDimensionItem item) : base(item)
        {
            this.item = item;
        }
        internal override ValidationCaseResult _Execute()
        {
            ValidationCaseResult state = new ValidationCaseResult();
            state.State = ValidationCaseState.vcsSuccess;
            try
            {
                ReferenceMeasureGroupDimension source = (ReferenceMeasureGroupDimension)this.item.SourceMeasureGroupDimension.Dimension;
                DestinationCubeItem destCube = (DestinationCubeItem)item.Parent.Parent;
                bool intermediateDimensionExist = false;
                // A match needs the same ID as the relation's intermediate cube dimension and
                // ShouldCreateDimension returning true, so a dimension that exists but will not be
                // created does not count.
                foreach (DestinationDimensionItem dim in destCube.Dimensions)
                    if (dim.SourceDimension.Dimension.ID == source.IntermediateCubeDimensionID && dim.ShouldCreateDimension())
                    {
                        intermediateDimensionExist = true;
                        break;
                    }
                if (!intermediateDimensionExist)
                {
                    state.Messages.Add(string.Format("Intermediate dimension for '{0}' dimension is not found in destination database.", this.item.Name));
                    // When the helper returns true, the case continues to the success message
                    // without checking again.
                    if (!this._ChangeRequestedRaise(new ReferenceMGDChange(this.item), state)) return state;
                }
                state.Messages.Add(string.Format("Successfully validated '{0}' dimension.", this.item.Name));
            }
            catch (Exception e)
            {
                state.State = ValidationCaseState.vcsFailed;
                state.Exception = e;
                state.Messages.Add(string.Format("Fatal error during '{0}' dimension validation.", this.item.Name));
            }
            return state;
        }
    }
    /// <summary>
    /// RMGDRemoveAction
    /// </summary>
    class ManyToManyDimensionRmgdAction : ValidationActionBase
    {
        /// <summary>
        /// The measure group dimension this action drops.
        /// </summary>
        DestinationMeasureGroupDimensionItem ti;
        public ManyToManyDimensionRmgdAction(DestinationMeasureGroupDimensionItem ti)
        {
            this.ti = ti;
        }
        #region IValidationAction Members

        public override ActionExecutionResultBase Execute()
        {
            try
            {
                // Removal only clears Selected; the aesStop status then makes the calling
                // validation end as success.
                ti.Selected = false;
                ActionExecutionResultBase r = new ActionExecutionResultBase();
                r.Message = string.Format("measure group dimension {0} was removed", this.ti.Name);
                r.Status = ActionExecutionStatus.aesStop;
                return r;
            }
            catch (Exception e)
            {
                return new ActionExecutionResultBase() { Exception = e, Message = string.Format("Error occurs while removing measure group dimension"), Status = ActionExecutionStatus.aesFailed };
            }
        }

        /// <summary>
        /// Text that names the dimension this action removes.
        /// </summary>
        public override string Caption
        {
            get
            {
                return string.Format("Remove dimension {0}", this.ti.Name);
            }
        }

        #endregion
    }


    /// <summary>
    /// Checks a distinct count measure's DistinctCountMeasureProperties in a fixed order: source
    /// template attribute name, destination template attribute, then template measure. Each missing
    /// value raises its own change, and a false from the helper ends the case there.
    /// </summary>
    class DistinctCountMeasureValidator : ValidationCaseBase
    {
        #region Fields
        DestinationMeasureItem item;
        #endregion
        #region Constructors
        public DistinctCountMeasureValidator(DestinationMeasureItem item)
        {
            this.item = item;
        }
        #endregion

        /// <summary>
        /// Same continue or stop contract as the many-to-many helper, but with messages that refer
        /// to a measure.
        /// </summary>
        private bool _ChangeRequestedRaise(ChangeBase change, ValidationCaseResult state)
        {
            ChangeRequestResult result = this.ChangeRequestedRaise(change);
            if (result.Status == ChangeStatus.chFailed)
            {
                state.Messages.Add(string.Format("'{0}' measure validation failed", item.Name));
                state.Exception = result.Exception;
            }
            if (result.SelectedAction == null)
            {
                state.State = ValidationCaseState.vcsFailed;
                return false;
            }
            ActionExecutionResultBase ar = result.SelectedAction.Execute();
            state.Messages.Add(ar.Message);

            switch (ar.Status)
            {
                case ActionExecutionStatus.aesFailed:
                    state.Exception = ar.Exception;
                    state.State = ValidationCaseState.vcsFailed;
                    return false;
                case ActionExecutionStatus.aesStop:
                    state.Messages.Add(string.Format("Successfully validated '{0}' measure.", item.Name));
                    state.State = ValidationCaseState.vcsSuccess;
                    return false;
            }
            return true;
        }
        #region IValidationCase Members
        internal override ValidationCaseResult _Execute()
        {
            ValidationCaseResult state = new ValidationCaseResult();
            state.State = ValidationCaseState.vcsSuccess;
            try
            {
                // The checks are not repeated after a change; each later check simply reads the
                // properties as they stand at that moment.
                if (item.SourceMeasure.DistinctCountMeasureProperties.TemplateAttributeName == null)
                {
                    state.Messages.Add(string.Format("Template attribute for '{0}' measure is not found in source database.", this.item.Name));
                    if (!this._ChangeRequestedRaise(new TemplateAttributeChange(this.item), state)) return state;
                }
                // This check runs even when the previous change returned true, so a change that
                // filled in the attribute name can let this one pass.
                if (item.SourceMeasure.DistinctCountMeasureProperties.TemplateDestinationAttribute == null)
                {
                    state.Messages.Add(string.Format("Template attribute for '{0}' measure is not found in destination database.", this.item.Name));
                    if (!this._ChangeRequestedRaise(new DestinationTemplateAttributeChange(this.item), state)) return state;
                }
                if (item.SourceMeasure.DistinctCountMeasureProperties.TemplateMeasure == null)
                {
                    state.Messages.Add(string.Format("Template measure for '{0}' measure is not found in destination database.", this.item.Name));
                    if (!this._ChangeRequestedRaise(new DestinationTemplateMeasureChange(this.item), state)) return state;
                }

                state.Messages.Add(string.Format("Successfully validated '{0}' measure.", this.item.Name));
            }
            catch (Exception e)
            {
                state.State = ValidationCaseState.vcsFailed;
                state.Exception = e;
                state.Messages.Add(string.Format("Fatal error during '{0}' measure validation.", this.item.Name));
            }
            return state;
        }
        #endregion
    }



    /// <summary>
    /// Performs no checks; it always reports success and uses the item's Caption in the message.
    /// </summary>
    class DimensionValidator : ValidationCaseBase
    {
        #region Fields
        DestinationDimensionItem item;
        #endregion
        #region Constructors
        public DimensionValidator(DestinationDimensionItem item)
        {
            this.item = item;
        }
        #endregion
        #region IValidationCase Members

        internal override ValidationCaseResult _Execute()
        {
            ValidationCaseResult state = new ValidationCaseResult();
            state.State = ValidationCaseState.vcsSuccess;
            state.Messages.Add(string.Format("Dimension {0} validated successfully", this.item.Caption));
            return state;
        }
        #endregion
    }


    /// <summary>
    /// Runs no checks; every measure that is not a distinct count reports success.
    /// </summary>
    class DestinationMeasureValidationCase : ValidationCaseBase
    {
        DestinationMeasureItem item;
        public DestinationMeasureValidationCase(DestinationMeasureItem item)
        {
            this.item = item;
        }
        internal override ValidationCaseResult _Execute()
        {
            ValidationCaseResult state = new ValidationCaseResult();
            state.State = ValidationCaseState.vcsSuccess;
            state.Messages.Add(string.Format("Successfully validated '{0}' measure.", this.item.Name));
            return state;
        }
    }


    #region Change requestor assistance classes
    /// <summary>
    /// Outcome of one validation case: a message list, an optional exception and a final state that
    /// each case sets before running its checks.
    /// </summary>
    sealed class ValidationCaseResult
    {
        public List<string> _Messages;
        Exception _Exception;
        ValidationCaseState _State;

        public ValidationCaseResult()
        {
        }
        public Exception Exception { get { return this._Exception; } set { this._Exception = value; } }
        /// <summary>
        /// Creates the list on first read, so callers can add to Messages without a null check; the
        /// public _Messages field stays null until then.
        /// </summary>
        public List<string> Messages
        {
            get
            {
                if (this._Messages == null)
                    this._Messages = new List<string>();
                return this._Messages;
            }
        }
        public ValidationCaseState State { get { return this._State; } set { this._State = value; } }
    }
    #endregion
}
