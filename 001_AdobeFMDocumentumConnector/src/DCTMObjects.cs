/*
 * A typed collection of repository objects that also serves the untyped IDCTMCollection interface.
 */
using System;
using System.Collections;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMObjects : DCTMCollection, IDCTMObjects
    {
        public DCTMObjects() { }
        public DCTMObjects(ArrayList aObjList)
            : base(aObjList)
        {
        }

        void IDCTMCollection.Add(Object objDCTMObject)
        {
            // A caller going through IDCTMCollection must pass an IDCTMObject; any other object
            // fails the cast with InvalidCastException.
            this.Add((IDCTMObject)objDCTMObject);
        }

        Object IDCTMCollection.Get(int nIndex)
        {
            // An index at or past Count gives null rather than an exception.
            if (nIndex >= this.Count)
            {
                return null;
            }
            return (IDCTMObject)this.Get(nIndex);
        }
    }
}
