/*
 * Stores objects in an ArrayList in the order they were added. Get reads by zero-based position
 * and throws ArgumentOutOfRangeException outside 0 to Count - 1. The typed collections in
 * SPCollections inherit all of this.
 */
using System;
using System.Collections;

namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// ArrayList-backed collection that the typed collections derive from.
    /// </summary>
    internal class SPCollection : ISPCollection
    {
        private ArrayList m_aObjList;

        public SPCollection()
        {
            m_aObjList = new ArrayList();
        }

        /// <summary>
        /// Keeps the caller's list itself, so the items already in it are visible and later
        /// additions show on both sides.
        /// </summary>
        public SPCollection(ArrayList aObjList)
        {
            m_aObjList = aObjList;
        }

        #region ISPCollection Members
        public void Add(Object obj)
        {
            m_aObjList.Add(obj);
        }

        public Object Get(int nIndex)
        {
            return m_aObjList[nIndex];
        }

        public int Count
        {
            get { return m_aObjList.Count; }
        }
        #endregion
    }
}
