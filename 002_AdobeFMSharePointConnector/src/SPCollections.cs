/*
 * Gives each collection role its own interface type over the shared SPCollection storage.
 * Conditions, expressions and attribute/value pairs therefore travel as distinct types while
 * behaving the same way.
 */
using System.Collections;

namespace Adobe.FM.SharePoint.Connector
{
    // Typed collections; all storage and access come from SPCollection.

    internal class SPSearchConditions : SPCollection, ISPSearchConditions
    {
        public SPSearchConditions() { }
        /// <summary>
        /// Passes the caller's list to the base, which wraps that same list rather than copying it.
        /// </summary>
        public SPSearchConditions(ArrayList aObjList) : base(aObjList) { }
    }

    internal class SPSearchExpressions : SPCollection, ISPSearchExpressions
    {
        public SPSearchExpressions() { }
        public SPSearchExpressions(ArrayList aObjList) : base(aObjList) { }
    }

    internal class SPAttributeValuePairs : SPCollection, ISPAttributeValuePairs
    {
        public SPAttributeValuePairs() { }
        public SPAttributeValuePairs(ArrayList aObjList) : base(aObjList) { }
    }
}
