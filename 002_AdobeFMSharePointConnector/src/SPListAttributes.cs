/*
 * Typed collection of list attributes built on SPCollection. Its explicit ISPCollection methods
 * cast to ISPListAttribute, so adding a non-null object of another type throws
 * InvalidCastException.
 */
using System;
using System.Collections;

namespace Adobe.FM.SharePoint.Connector
{
    internal class SPListAttributes : SPCollection, ISPListAttributes, ISPCollection
    {
        public SPListAttributes()
        {
        }
        public SPListAttributes(ArrayList aObjList) : base(aObjList)
        {
        }
        #region ISPCollection Members
        void ISPCollection.Add(Object objISPAttribute)
        {
            this.Add((ISPListAttribute)objISPAttribute);
        }

        Object ISPCollection.Get(int nIndex)
        {
            // An index at or past Count returns null instead of throwing.
            if (nIndex >= Count)
            {
                return null;
            }

            return (ISPListAttribute)this.Get(nIndex);
        }
        #endregion ISPCollection Members
    }
}
