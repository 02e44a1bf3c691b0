/*
 * Holds the description of one list field: its name, display name, field type, attribute kind,
 * read-only flag and optional value choices. The search conditions offered for the field are built
 * from the field type on the first read of SearchConditions and then cached. Because of that
 * cache, changing Type or Title after the first read does not change the list returned. A new
 * instance starts as a writable TEXT field of kind CUSTOM_ATTR with an empty name.
 */
using System;

namespace Adobe.FM.SharePoint.Connector
{
    internal class SPListAttribute :ISPListAttribute
    {
        private string m_strName;
        private SP_OBJECT_ATTRIBUTE m_kTitle;
        private SP_LIST_FIELD_TYPE m_kAttributeType;
        /// <summary>
        /// Null until SearchConditions is first read; from then on it holds the list that every
        /// later read returns.
        /// </summary>
        private ISPSearchConditions m_objSPSearchConditions;
        private bool m_bIsReadOnly;
        /// <summary>
        /// Null until AddAttributeChoices is called.
        /// </summary>
        private ISPAttributeChoices m_objSPAttributeChoices;
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        private String m_strDisplayName;

        #region Constructor(s)
        public SPListAttribute()
        {
            ReadOnly = false;
            Type = SP_LIST_FIELD_TYPE.TEXT;
            Name = string.Empty;
            Title = SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR;
        }
        #endregion Constructor(s)

        #region ISPListAttribute Members

            public String Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            public SP_LIST_FIELD_TYPE Type
            {
                get { return m_kAttributeType; }
                set { m_kAttributeType = value; }
            }

            public SP_OBJECT_ATTRIBUTE Title
            {
                get { return m_kTitle; }
                set { m_kTitle = value; }
            }

            public bool ReadOnly
            {
                get { return m_bIsReadOnly; }
                set { m_bIsReadOnly = value; }
            }

            public ISPAttributeChoices AttributeChoices
            {
                get { return m_objSPAttributeChoices; }
            }

            /// <summary>
            /// Replaces any choices stored earlier instead of merging with them.
            /// </summary>
            public void AddAttributeChoices(ISPAttributeChoices attributeChoices)
            {
                m_objSPAttributeChoices = attributeChoices;
            }

            /// <summary>
            /// Builds the list from m_kAttributeType and Title, so set both before the first read.
            /// </summary>
            public ISPSearchConditions SearchConditions
            {
                get
                {
                    // Once the list is stored, later reads skip the switch entirely, even if the
                    // field type has changed since.
                    if (m_objSPSearchConditions != null)
                    {
                        return m_objSPSearchConditions;
                    }
                    else
                    {
                        SPSearchConditions objISPSearchConditions =
                                        new SPSearchConditions();
                        switch(m_kAttributeType)
                        {
                            case SP_LIST_FIELD_TYPE.COMPUTED:
                            case SP_LIST_FIELD_TYPE.FILE:
                            case SP_LIST_FIELD_TYPE.GUID:
                            case SP_LIST_FIELD_TYPE.LOOKUP:
                            case SP_LIST_FIELD_TYPE.MODSTAT:
                            case SP_LIST_FIELD_TYPE.NOTE:
                            case SP_LIST_FIELD_TYPE.TEXT:
                            case SP_LIST_FIELD_TYPE.USER:
                            case SP_LIST_FIELD_TYPE.CHOICE:
                                // Text-like fields of kind FMDEPENDENCY get only CONTAINS, while
                                // every other kind gets BEGINS_WITH, CONTAINS, EQUALS and
                                // DOES_NOT_EQUAL in that order. For example, a NOTE field of kind
                                // CUSTOM_ATTR yields four conditions.
                                if (this.Title != SP_OBJECT_ATTRIBUTE.FMDEPENDENCY)
                                {
                                    // Unlike the other conditions, this one is paired with an
                                    // empty string rather than an SPConstants value.
                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.BEGINS_WITH, string.Empty));
                                }
                                objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.CONTAINS, SPConstants.SearchOpContains));
                                if (this.Title != SP_OBJECT_ATTRIBUTE.FMDEPENDENCY)
                                {
                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.EQUALS, SPConstants.SearchOpEqual));

                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.DOES_NOT_EQUAL, SPConstants.SearchOpNotEqual));
                                }
                                break;
                            // Date fields get EARLIER_THAN, LATER_THAN and EQUALS, but no
                            // DOES_NOT_EQUAL.
                            case SP_LIST_FIELD_TYPE.DATETIME:
                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.EARLIER_THAN, SPConstants.SearchOpEarlierThan));

                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.LATER_THAN, SPConstants.SearchOpLaterThan));

                                    objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.EQUALS, SPConstants.SearchOpEqual));
                                    break;
                            // Numeric field types get both equality tests and both ordering
                            // comparisons.
                            case SP_LIST_FIELD_TYPE.COUNTER:
                            case SP_LIST_FIELD_TYPE.INTEGER:
                            case SP_LIST_FIELD_TYPE.NUMBER:
                            case SP_LIST_FIELD_TYPE.CURRENCY:
                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.EQUALS, SPConstants.SearchOpEqual));

                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.DOES_NOT_EQUAL, SPConstants.SearchOpNotEqual));

                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.GREATER_THAN, SPConstants.SearchOpGreaterThan));

                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.LESS_THAN, SPConstants.SearchOpLessThan));
                                        break;
                            // These types get only the two equality tests.
                            case SP_LIST_FIELD_TYPE.BOOLEAN:
                            case SP_LIST_FIELD_TYPE.CALCULATED:
                            case SP_LIST_FIELD_TYPE.CONTENTTYPEID:
                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.EQUALS, SPConstants.SearchOpEqual));

                                        objISPSearchConditions.Add(new SPSearchCondition(SP_SEARCH_CONDITION.DOES_NOT_EQUAL, SPConstants.SearchOpNotEqual));
                                        break;
                            // Any other type leaves the collection empty, and that empty, non-null
                            // collection is cached like any other.
                            default:
                                        break;
                        }
                        m_objSPSearchConditions = objISPSearchConditions;
                        return m_objSPSearchConditions;
                    }
                }
            }

            public String DisplayName
            {
                get 
                { 
                    return m_strDisplayName; 
                }

                set 
                { 
                    m_strDisplayName = value; 
                }
            }
        #endregion
    }
}
