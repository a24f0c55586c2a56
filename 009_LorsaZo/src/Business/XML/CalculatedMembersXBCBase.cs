/*
 * Generic collection of XML calculated members kept in memory. Each member added gets handlers
 * that set UseFile to false for fetch, save and delete, and its delete handler also marks it
 * deleted and removes it from the collection. The explicit ICalculatedMembers methods create, edit
 * and delete members by ID and copy the definition and type onto them.
 */
using System;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Utils;
using FrameworkBase.Business.EventArgs;
using LorsaZo.Business.Interface;

namespace LorsaZo.Business.XML
{
    public class CalculatedMembersXBCBase<TCalculatedMember> : FrameworkBase.Business.XmlBusinessCollectionBase, ICalculatedMembers
        where TCalculatedMember : XmlBusinessObjectBase, ICalculatedMember, new()
    {
        #region private
        #endregion
        #region protected
        /// <summary>
        /// Delete handler: clears UseFile, marks the object deleted through the collection, then
        /// removes it, so the member no longer appears among the values.
        /// </summary>
        private void DeleteXmlBusinessObject(IBusinessObject aIBusinessObject, XmlBusinessObjectEventArgs aDataEventArgs)
        {
            aDataEventArgs.UseFile = false;
            BusinessObjectBase businessObject = (BusinessObjectBase)aIBusinessObject;
            DeletedMark(businessObject);
            Remove(businessObject);
        }
        private void FetchXmlBusinessObject(IBusinessObject aIBusinessObject, XmlBusinessObjectEventArgs aDataEventArgs)
        {
            aDataEventArgs.UseFile = false;
        }
        private void SaveXmlBusinessObject(IBusinessObject aIBusinessObject, XmlBusinessObjectEventArgs aDataEventArgs)
        {
            aDataEventArgs.UseFile = false;
        }
        /// <summary>
        /// Handlers are attached per item here, so every member added through this override gets
        /// the in-memory fetch, save and delete behavior.
        /// </summary>
        public override void Add(int aKey, Object aValue)
        {
            base.Add(aKey, aValue);
            TCalculatedMember cm = (TCalculatedMember)aValue;
            cm.EventDelete += new EventHandlerDelete(DeleteXmlBusinessObject);
            cm.EventFetch += delegate(IBusinessObject aIBusinessObject, XmlBusinessObjectEventArgs aDataEventArgs)
            {
                aDataEventArgs.UseFile = false;
            };
            cm.EventSave += new EventHandlerSave(SaveXmlBusinessObject);
        }
        #endregion
        #region public
        #region constructors
        public CalculatedMembersXBCBase()
            :
            base(typeof(TCalculatedMember))
        {
        }
        #endregion
        #region properties
        public override bool SupportsNewFeatures
        {
            get { return true; }
        }
        #endregion
        /// <summary>
        /// Marks the member stored under aID as deleted by calling DeletedMark on it.
        /// </summary>
        void ICalculatedMembers.Delete(int aID)
        {
            this[aID].DeletedMark();
        }
        /// <summary>
        /// Sets the definition and type on the member stored under aID, then marks it dirty.
        /// </summary>
        void ICalculatedMembers.Edit(int aID, CalculationType aType, string aDefinition, int aMemberID, int aDimensionID, bool aUnion, int aFormatID)
        {
            ICalculatedMember existingCalculatedMember = (ICalculatedMember)this[aID];
            existingCalculatedMember.Definition = aDefinition;
            existingCalculatedMember.Type = aType;
            existingCalculatedMember.DirtyMark();
        }
        /// <summary>
        /// Creates the member through the collection's New and sets its definition and type; unlike
        /// Edit, it does not call DirtyMark.
        /// </summary>
        ICalculatedMember ICalculatedMembers.New(CalculationType aType, string aDefinition, int aMemberID, int aDimensionID, bool aUnion, int aFormatID)
        {
            ICalculatedMember calcMember = (ICalculatedMember)New();
            calcMember.Definition = aDefinition;
            calcMember.Type = aType;
            return calcMember;
        }
        #endregion
    }
}
