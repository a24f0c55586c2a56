/*
 * Base for configuration objects that save and load themselves as XML through reflection and run
 * actions either in process or through a data portal. WriteXml emits one child element per
 * property marked XmlSave. ReadXml walks the child elements and matches each one to a property by
 * name, recursing into nested objects, collections and settings objects. ExecuteAction queues an
 * action on the portal and then starts two work items on a shared thread pool: one polls status
 * every five seconds for a callback, and one fetches the final result. The caller blocks on the
 * result and then cancels the poller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections;
using FrameworkBase.Business.Settings;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using FrameworkBase.Exceptions;
using OlapFramework.Common.AbortableThreadPools;
using System.Threading;
using FrameworkBase.Utils;
using System.Net;
using System.Globalization;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{   
    [Serializable]
    [OlapDataPortal("Default")]
    public abstract class StructureObjectBase : IXmlSerializable
    {
        private const BindingFlags _bfAllInstanceProperties = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Not serialized, so a deserialized instance starts without a portal and
        /// CheckErorPortalInit creates one on first use.
        /// </summary>
        [NonSerialized]
        private OlapDataPortalBase _DataPortal;
        private StructureObjectBase _Parent;
        [NonSerialized]
        private static AbortableThreadPool _ThreadPool;
        /// <summary>
        /// Element name cached per instance by GetTypeXmlTagAttribute.
        /// </summary>
        private string _XmlTagAttribute;
        /// <summary>
        /// Called by the status poller with each status it reads. ExecuteAction captures it when it
        /// queues the poller, so later changes do not reach a running poll.
        /// </summary>
        public ActionExecutionCallback OnActionExecutionCallback = null;

        /// <summary>
        /// Static, so one switch applies to every instance in the process.
        /// </summary>
        private static bool _CanExecuteLocally = false;
        private bool _Hidden = false;

        protected StructureObjectBase()
        { }

        #region Private Methods


        /// <summary>
        /// For a generic type, walks up the base types until one has the same generic type
        /// definition as aBase. A property typed StructureCollectionBase&lt;X&gt; matches at once,
        /// and a generic subclass of it matches one step up. Once the walk reaches a non-generic
        /// type, the answer falls to Type.IsSubclassOf. aBase must be generic, because
        /// GetGenericTypeDefinition is called on it.
        /// </summary>
        private static bool TypeIsSubclassOf(Type aDerivated, Type aBase)
        {
            if (aDerivated.IsGenericType)
            {
                //Ak nejde o presne ten isty datovy typ generickeho typu
                if (aDerivated.GetGenericTypeDefinition() != aBase.GetGenericTypeDefinition())
                {
                    //Rekurzivne vstupujeme do predka a kontrolujeme na zhodu
                    if (aDerivated.BaseType != null)
                    {
                        return TypeIsSubclassOf(aDerivated.BaseType, aBase);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            return aDerivated.IsSubclassOf(aBase);
        }

        /// <summary>
        /// Creates the portal through the factory on first use, keyed on StructureObjectBase rather
        /// than the runtime type, and keeps it for later calls.
        /// </summary>
        private OlapDataPortalBase CheckErorPortalInit()
        {
            if (_DataPortal == null)
            {
                _DataPortal = OlapDataPortalFactory.OlapDataPortalCreate(typeof(StructureObjectBase));
            }
            return _DataPortal;
        }

        /// <summary>
        /// One pool shared by all instances, created on first use.
        /// </summary>
        private static AbortableThreadPool GetThreadPool()
        {
            if (_ThreadPool == null)
            {
                _ThreadPool = new AbortableThreadPool();
            }
            return _ThreadPool;
        }

        /// <summary>
        /// Looks up XmlTagNameAttribute on the runtime type, including inherited ones, and falls
        /// back to "Element". ReadXml and WriteXml both use it, so the tag written and the tag
        /// expected agree.
        /// </summary>
        private string GetTypeXmlTagAttribute()
        {
            if (string.IsNullOrEmpty(_XmlTagAttribute))
            {
                object[] lCustomAttributes = this.GetType().GetCustomAttributes(typeof(XmlTagNameAttribute), true);
                if (lCustomAttributes != null && lCustomAttributes.Length > 0)
                {
                    _XmlTagAttribute = ((XmlTagNameAttribute)lCustomAttributes[0]).Tag;
                }
                else
                {
                    _XmlTagAttribute = "Element";
                }
            }
            return _XmlTagAttribute;
        }

        #endregion

        #region Portal Methods
        /// <summary>
        /// Asks the portal to cancel the action. Both a cancel error reported in the result and any
        /// exception from the call leave as ExceptionFramework.
        /// </summary>
        protected void CancelAction(ActionBase aAction)
        {
            try
            {
                ActionCancelResult lExecutionResult = CheckErorPortalInit().ExecutionCancel(new OlapDataPortalParameterAction
                                                                                        {
                                                                                            Action = aAction
                                                                                        });
                if (lExecutionResult.Exception != null)
                {
                    throw new ExceptionFramework("Exception occurs while canceling request", lExecutionResult.Exception);
                }
            }
            catch (Exception exc)
            {

                throw new ExceptionFramework("Exception occurs while canceling request", exc);
            }
        }

        /// <summary>
        /// Returns the finished action. In local mode this is the same instance after it has run;
        /// otherwise it is the action carried in the portal's final result.
        /// </summary>
        protected ActionBase ExecuteAction(ActionBase aAction)
        {
            // Local mode runs the action on the calling thread and blocks until it finishes,
            // without the portal or the thread pool.
            if (CanExecuteLocally)
            {
                aAction.Execute();
                aAction.WaitForFinish();

                return aAction;
            }

            // These stay empty until each work item is about to be queued, so the catch block
            // cancels only items that were started.
            Guid lRequestGuid = Guid.Empty;
            Guid lGetResultGuid = Guid.Empty;
            ActionResultWrapper lExecuteThreadResult = null;
            try
            {
                ActionQueueResult lActionQueueResult = null;
                try
                {
                    lActionQueueResult = CheckErorPortalInit().ActionExecuteQueue(new OlapDataPortalParameterAction { Action = aAction });
                }
                catch (Exception exc)
                {

                    throw new ExceptionFramework("Exception during Queue occured", exc);
                }

                if (lActionQueueResult.Exception != null)
                {
                    throw new ExceptionFramework("Exception occurs while executing Action", lActionQueueResult.Exception);
                }

                // A busy server is reported as an ExceptionFramework wrapping a WebException,
                // before any work item is queued.
                if (lActionQueueResult.RequestInfo.ServerBusy)
                {
                    throw new ExceptionFramework("Server is busy.", new WebException("Server is busy."));
                }

                // The guid string is both the pool key and the ID inside the parameter, so
                // StatusGet and ResultGet store their results under the key the caller uses.
                lRequestGuid = Guid.NewGuid();
                GetThreadPool().QueueUserWorkItem(new WaitCallback(StatusGet), new ActionStatusThreadParameter(lRequestGuid, lActionQueueResult.Action, OnActionExecutionCallback), lRequestGuid.ToString());

                lGetResultGuid = Guid.NewGuid();

                GetThreadPool().QueueUserWorkItem(new WaitCallback(ResultGet), new ActionExecuteThreadParameter(lGetResultGuid, lActionQueueResult.Action), lGetResultGuid.ToString());

                // Blocks the calling thread until ResultGet stores either a result or an exception
                // under its key.
                GetThreadPool().ResultWaitHandleGet(lGetResultGuid.ToString()).WaitOne();

                lExecuteThreadResult = (ActionResultWrapper)GetThreadPool().ResultGet(lGetResultGuid.ToString());

                // StatusGet loops without end, so it stops only through this cancel, after the
                // result has arrived.
                GetThreadPool().Cancel(lRequestGuid.ToString());

                // First checks for an exception raised while fetching the result, then for an
                // exception the portal reported inside the result.
                if (lExecuteThreadResult.Exception != null)
                {
                    throw new ExceptionFramework("Exception occurs while executing action", lExecuteThreadResult.Exception);
                }
                if (lExecuteThreadResult.GetResult().Exception != null)
                {
                    throw new ExceptionFramework("Exception occurs while executing action", lExecuteThreadResult.GetResult().Exception);
                }
            }
            catch (Exception exc)
            {
                //ak je Exception ThreadAbortException treba explicitne najst 
                ThreadAbortException taExc = ExceptionUtils.InnerFindFirst(exc, typeof(ThreadAbortException)) as ThreadAbortException;

                // When the caller is aborted, both work items are cancelled so that the poller and
                // the result fetch stop. Any other exception is rethrown without cancelling.
                if (taExc != null)
                {
                    if (lRequestGuid != Guid.Empty)
                    {
                        GetThreadPool().Cancel(lRequestGuid.ToString());
                    }
                    if (lGetResultGuid != Guid.Empty)
                    {
                        GetThreadPool().Cancel(lGetResultGuid.ToString());
                    }
                }

                throw;
            }

            

            if (lExecuteThreadResult.Exception != null)
            {
                throw new ExceptionFramework("Exception occurs while executing Action", lExecuteThreadResult.Exception);
            }
            else
            {
                return lExecuteThreadResult.GetResult().Action;
            }
        }
        #endregion

        #region ThreadPool Methods

        /// <summary>
        /// Pool work item that asks the portal for the action's final result. It stores the result,
        /// or the exception the call threw, under the item's ID for ExecuteAction to pick up. A
        /// cancel that aborts the thread stores nothing.
        /// </summary>
        protected void ResultGet(Object aState)
        {
            ActionExecuteThreadParameter lExecutionParameter = (ActionExecuteThreadParameter)aState;

            try
            {
                ActionResult lActionResult = CheckErorPortalInit().ActionExecuteEnd(new OlapDataPortalParameterAction() { Action = lExecutionParameter.Action });
                ActionResultWrapper lResultWrapper = new ActionResultWrapper();
                lResultWrapper.SetResult(lActionResult);
                GetThreadPool().ResultSet(lExecutionParameter.ID, lResultWrapper);
            }
            catch (ThreadAbortException)
            {                        
            }
            catch (Exception exc)
            {
                GetThreadPool().ResultSet(lExecutionParameter.ID, new ActionResultWrapper(exc));
            }
        }

        //Získa Status
        protected void StatusGet(Object aState)
        {
            // Pool work item that polls the portal every five seconds and passes each status to
            // the callback, if one was given. It ends only by an exception; an abort from Cancel
            // ends it quietly.
            ActionStatusThreadParameter lExecutionParameter = (ActionStatusThreadParameter)aState;

            try
            {
                while (true)
                {
                    //ActionExecutionStatusResult
                    ActionExecutionStatusResult lGetStatus = CheckErorPortalInit().ExecutionStatusGet(new OlapDataPortalParameterAction() { Action = lExecutionParameter.Action });
                    if (lExecutionParameter.OnActionExecutionCallback != null)
                    {
                        lExecutionParameter.OnActionExecutionCallback(lGetStatus.Status, lGetStatus.ExecutionStatus);
                    }
                    
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception exc)
            {
                // A polling failure is stored under the status item's ID, which ExecuteAction does
                // not wait on, so it does not end the wait for the result.
                GetThreadPool().ResultSet(lExecutionParameter.ID, new ActionExecuteStatusThreadParameter(exc));
            }
        }
        #endregion Threadpool Methods

        #region Proprerties

        /// <summary>
        /// Null by default. ReadXml gives a nested object marked XmlPropertySource its parent from
        /// the parent's Source, so such a child gets a null Parent unless the parent's type
        /// overrides this.
        /// </summary>
        protected virtual StructureObjectBase Source { get { return null; } }
        public static bool CanExecuteLocally
        {
            get { return _CanExecuteLocally; }
            set { _CanExecuteLocally = value; }
        }

        /// <summary>
        /// Saved as its own element, e.g. &lt;Hidden&gt;true&lt;/Hidden&gt;, which ReadXml turns
        /// back into a bool through Convert.ChangeType.
        /// </summary>
        [XmlSave]
        public bool Hidden
        {
            get { return _Hidden; }
            set { _Hidden = value; }
        }

        public StructureObjectBase Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }
        /// <summary>
        /// When false, WriteXml writes nothing at all, not even this object's element.
        /// </summary>
        protected abstract bool ShouldSave
        {
            get;

        }

        #endregion


        #region IXmlSerialize

        public virtual System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the object's own element, then each child element whose name equals a property
        /// name, in any order. Properties match whether or not they carry XmlSave.
        /// </summary>
        public virtual void ReadXml(System.Xml.XmlReader aReader)
        {

            // ReadStartElement both checks the tag name and moves past the empty element, which
            // has nothing to set.
            if (aReader.IsEmptyElement)
            {
                aReader.ReadStartElement(GetTypeXmlTagAttribute());
                return;
            }
            aReader.ReadStartElement(GetTypeXmlTagAttribute());
            PropertyInfo[] lProperties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            while (aReader.IsStartElement())
            {
                //Nazov elementu
                string lNameOfElement = aReader.Name;
                // Empty child elements such as <Name/> are skipped, so the property keeps its
                // current value.
                if (!aReader.IsEmptyElement)
                {
                    //Nacitame obsah elementu
                    aReader.ReadStartElement();
                    //hladaj property
                    foreach (PropertyInfo lProperty in lProperties)
                    {
                        if (lProperty.Name == lNameOfElement)
                        {
                            // A collection is read into the instance the property already holds;
                            // if the property is null, the collection's content is skipped.
                            if (lProperty.PropertyType.IsGenericType && TypeIsSubclassOf(lProperty.PropertyType, typeof(StructureCollectionBase<>)))
                            {
                                //Interface collection
                                object lInterface = lProperty.GetValue(this, null);
                                if (lInterface != null)
                                {
                                    ((IXmlSerializable)lInterface).ReadXml(aReader);
                                    break;
                                }
                                aReader.Skip();
                                break;
                            }
                            else if (lProperty.PropertyType == typeof(StructureObjectBase) || lProperty.PropertyType.IsSubclassOf(typeof(StructureObjectBase)))
                            {
                                //Tie Object  - setting
                                object lObject = lProperty.GetValue(this, null);
                                if (lObject != null)
                                {
                                    ((IXmlSerializable)lObject).ReadXml(aReader);

                                    // Parents are assigned after the child has read itself, and
                                    // only when this object has a parent. A root object leaves its
                                    // children's Parent untouched.
                                    if (Parent == null)
                                    {
                                        break;
                                    }
                                    // A property marked XmlPropertySource gets its parent from
                                    // this object's parent's Source; any other property gets this
                                    // object.
                                    object[] lAttribs = lProperty.GetCustomAttributes(typeof(XmlPropertySourceAttribute), true);
                                    if (lAttribs != null && lAttribs.Length > 0)
                                    {
                                        ((StructureObjectBase)lObject).Parent = this.Parent.Source;
                                        break;
                                    }
                                    else
                                    {
                                        ((StructureObjectBase)lObject).Parent = this;
                                        break;
                                    }
                                }
                                aReader.Skip();
                                break;
                            }
                            else if (lProperty.PropertyType == typeof(SettingsObjectBase) || lProperty.PropertyType.IsSubclassOf(typeof(SettingsObjectBase)))
                            {
                                //SettingObject
                                object lSettingProperty = lProperty.GetValue(this, null);
                                // Unlike nested structure objects, a settings object is created
                                // through its parameterless constructor when the property is null.
                                // It is stored on the property before it reads its content.
                                if (lSettingProperty == null)
                                {
                                    ConstructorInfo lInfo = lProperty.PropertyType.GetConstructor(new Type[0]);
                                    lSettingProperty = lInfo.Invoke(null);
                                    lProperty.SetValue(this, lSettingProperty, null);
                                }
                                ((IXmlSerializable)lSettingProperty).ReadXml(aReader);
                                break;
                            }
                            else if (lProperty.PropertyType.IsEnum)
                            {
                                // Parsing is by member name and case-sensitive, which matches the
                                // Enum.GetName form that WriteXml writes.
                                lProperty.SetValue(this, Enum.Parse(lProperty.PropertyType, aReader.ReadString()), null);
                                break;
                            }
                            else
                            {
                                // Other values convert from text with the invariant culture, so a
                                // double written as 1.5 reads back as 1.5 whatever the current
                                // culture.
                                lProperty.SetValue(this, Convert.ChangeType(aReader.ReadString(), lProperty.PropertyType, CultureInfo.InvariantCulture), null);
                                break;
                            }
                        }
                    }
                    // Closes the property element after its content has been read.
                    aReader.ReadEndElement();
                }
                else
                {
                    aReader.Skip();
                }
            }
            aReader.ReadEndElement();
        }

        /// <summary>
        /// Writes the object's element and, inside it, one element per property marked XmlSave,
        /// named after the property.
        /// </summary>
        public virtual void WriteXml(System.Xml.XmlWriter aWriter)
        {
            if (!this.ShouldSave)
            {
                return;
            }
            aWriter.WriteStartElement(GetTypeXmlTagAttribute());
            // Property order comes from reflection; ReadXml does not depend on it because it
            // matches by name.
            PropertyInfo[] lProperties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (PropertyInfo lProperty in lProperties)
            {
                object[] lAttributes = lProperty.GetCustomAttributes(typeof(XmlSaveAttribute), true);
                if (lAttributes != null && lAttributes.Length > 0)
                {
                    //Element pre dany atribut
                    aWriter.WriteStartElement(lProperty.Name);
                    //Hodnota atributu
                    if (lProperty.PropertyType == typeof(StructureObjectBase) || lProperty.PropertyType.IsSubclassOf(typeof(StructureObjectBase)) || (lProperty.PropertyType.IsGenericType && TypeIsSubclassOf(lProperty.PropertyType.GetGenericTypeDefinition(), typeof(StructureCollectionBase<>))
                        || lProperty.PropertyType == typeof(SettingsObjectBase) || lProperty.PropertyType.IsSubclassOf(typeof(SettingsObjectBase))))
                    {
                        // Structure objects, collections and settings objects write their own
                        // content inside the property element; a null value leaves the property
                        // element empty.
                        IXmlSerializable lPropertyValue = (IXmlSerializable)lProperty.GetValue(this, null);
                        if (lPropertyValue != null)
                        {
                            lPropertyValue.WriteXml(aWriter);
                        }
                    }
                    else
                    {
                        object lValue = lProperty.GetValue(this, null);
                        if (lProperty.PropertyType.IsEnum)
                        {
                            aWriter.WriteValue(Enum.GetName(lProperty.PropertyType, lValue));
                        }
                        else
                        {
                            // A null value is written as empty text, so the property element is
                            // still present.
                            aWriter.WriteValue(lValue ?? string.Empty);
                        }
                    }

                    //Uzatvorenie tagu atributu
                    aWriter.WriteEndElement();
                }
            }
            //Uzatvorenie objektu
            aWriter.WriteEndElement();
        }

        #endregion

        #region Thread Parameters

        /// <summary>
        /// Carries the action and the callback to StatusGet; its ID string is the pool key that
        /// ExecuteAction cancels by.
        /// </summary>
        private sealed class ActionStatusThreadParameter : ThreadParameter
        {
            private ActionBase _Action;
            private ActionExecutionCallback _OnActionExecutionCallback;

            public ActionStatusThreadParameter(Guid aID, ActionBase aAction, ActionExecutionCallback aOnActionExecutionCallback)
                : base(aID.ToString())
            {
                _Action = aAction;
                _OnActionExecutionCallback = aOnActionExecutionCallback;
            }

            public ActionBase Action
            {
                get { return _Action; }
            }

            public ActionExecutionCallback OnActionExecutionCallback
            {
                get { return _OnActionExecutionCallback; }
            }
        }

        /// <summary>
        /// Result stored by StatusGet when polling fails; it holds only the exception.
        /// </summary>
        private sealed class ActionExecuteStatusThreadParameter : ThreadResult
        {
            public ActionExecuteStatusThreadParameter(Exception aException)
                : base(aException)
            {
            }
        }

        /// <summary>
        /// Holds either the portal's ActionResult, set by ResultGet, or the exception that stopped
        /// the fetch; ExecuteAction checks the exception first.
        /// </summary>
        private sealed class ActionResultWrapper : ThreadResult
        {
            private ActionResult _Result;

            public ActionResultWrapper()
            {
            }

            public ActionResultWrapper(Exception aException)
                : base(aException)
            {
            }

            public ActionResult GetResult()
            {
                return _Result;
            }

            public void SetResult(ActionResult aResult)
            {
                _Result = aResult;
            }
        }

        /// <summary>
        /// Carries the action to ResultGet under the key that ExecuteAction waits on.
        /// </summary>
        private sealed class ActionExecuteThreadParameter : ThreadParameter
        {
            private ActionBase _Action;

            public ActionExecuteThreadParameter(Guid aID, ActionBase aAction)
                : base(aID.ToString())
            {
                _Action = aAction;
            }

            public ActionBase Action
            {
                get { return _Action; }
            }
        }

        #endregion
    }
}
