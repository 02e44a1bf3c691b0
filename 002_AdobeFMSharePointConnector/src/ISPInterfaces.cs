/*
 * Declares the contracts a COM host uses to build and read connector objects. ISPUtils is the
 * factory: hosts get parameter, expression, collection and preference objects from it and pass
 * them back, so the concrete classes can stay internal. Search terms build upward: a list
 * attribute, a condition and a simple value form a property expression; such expressions go into
 * an ISPSearchExpressions collection, which a search expression set wraps. The typed collections
 * all reuse ISPCollection's Add, Get by index and Count.
 */
using System;

namespace Adobe.FM.SharePoint.Connector
{
    // The COM-facing interfaces of the connector, each with the members its class offers or its
    // callers use.

    #region Factory

    public interface ISPUtils
    {
        ISPSearchParam CreateSearchParam();
        /// <summary>
        /// The object type chooses which kind of object parameter is made, a document or a folder.
        /// </summary>
        ISPObjectParam CreateObjectParam(SP_OBJECT_TYPE spObjectType);
        ISPCheckInParam CreateCheckInParam();
        ISPCheckOutParam CreateCheckOutParam();
        ISPDeleteParam CreateDeleteParam();
        ISPSearchExpressions CreateSearchExpressions();
        ISPUploadParam CreateUploadParam();
        ISPDownloadParam CreateDownloadParam();
        /// <summary>
        /// The set class shown, SPSearchExpressionSet, keeps the very collection passed in, so
        /// expressions added to it afterwards still belong to the set.
        /// </summary>
        ISPSearchExpressionSet CreateSearchExpressionSet(ISPSearchExpressions SPSearchExpressions);
        /// <summary>
        /// Arguments come in the same order the property expression exposes them: Attribute,
        /// SearchCondition, AttributeValue.
        /// </summary>
        ISPPropertySearchExpression CreatePropertySearchExpression(ISPListAttribute SPAttribute, ISPSearchCondition SPSearchCondition, ISPSimpleExpressionValue SPExpressionValue);
        ISPSimpleExpressionValue CreateSimpleExpressionValue(string strVal);
        ISPFullTextSearchExpression CreateFullTextSearchExpression(string strVal);
        ISPCollection CreateSPCollection();
        ISPAttributeValuePairs CreateAttributeValuePairs();
        ISPRepositoryPreference CreateRepositoryPreference();
        /// <summary>
        /// Pairs any attribute with a string value; ISPAttributeValuePair returns both unchanged.
        /// </summary>
        ISPAttributeValuePair CreateAttributeValuePair(ISPAttribute spAtt, string objVal);
    }

    #endregion

    #region Parameters and preference

    public interface ISPSearchParam
    {
    }

    public interface ISPObjectParam
    {
    }

    public interface ISPCheckInParam
    {
    }

    public interface ISPCheckOutParam
    {
    }

    public interface ISPDeleteParam
    {
    }

    public interface ISPDownloadParam
    {
    }

    public interface ISPRepositoryPreference
    {
    }

    /// <summary>
    /// Every member can be both read and written, so a host fills the object in after
    /// CreateUploadParam returns it.
    /// </summary>
    public interface ISPUploadParam
    {
        bool UploadDependents { get; set; }
        string FilePath { get; set; }
        bool OverwriteFile { get; set; }
        bool IsFolderPath { get; set; }
        string UploadDependentComment { get; set; }
    }

    #endregion

    #region Collections

    /// <summary>
    /// Get takes a zero-based index below Count; SPCollection throws ArgumentOutOfRangeException
    /// for any index outside that range.
    /// </summary>
    public interface ISPCollection
    {
        void Add(Object obj);
        Object Get(int nIndex);
        int Count { get; }
    }

    public interface ISPListAttributes : ISPCollection
    {
    }

    public interface ISPSearchConditions : ISPCollection
    {
    }

    public interface ISPSearchExpressions : ISPCollection
    {
    }

    public interface ISPAttributeValuePairs : ISPCollection
    {
    }

    public interface ISPAttributeChoices : ISPCollection
    {
    }

    #endregion

    #region Attributes and search

    public interface ISPAttribute
    {
    }

    /// <summary>
    /// A list field's description; Title tells which known attribute the field stands for, and
    /// CUSTOM_ATTR covers any other field. AttributeChoices can only be read, so new choices come
    /// in through AddAttributeChoices.
    /// </summary>
    public interface ISPListAttribute : ISPAttribute
    {
        String Name { get; set; }
        SP_LIST_FIELD_TYPE Type { get; set; }
        SP_OBJECT_ATTRIBUTE Title { get; set; }
        bool ReadOnly { get; set; }
        ISPAttributeChoices AttributeChoices { get; }
        void AddAttributeChoices(ISPAttributeChoices attributeChoices);
        ISPSearchConditions SearchConditions { get; }
        String DisplayName { get; set; }
    }

    public interface ISPAttributeValuePair
    {
        ISPAttribute Attribute { get; }
        string Value { get; }
    }

    /// <summary>
    /// Condition is the kind of comparison the host picks; Operator is the query operator it maps
    /// to, such as the CAML strings kept in SPConstants.
    /// </summary>
    public interface ISPSearchCondition
    {
        SP_SEARCH_CONDITION Condition { get; }
        string Operator { get; }
    }

    public interface ISPSimpleExpressionValue
    {
        string Value { get; }
    }

    public interface ISPFullTextSearchExpression
    {
        string Value { get; }
    }

    public interface ISPPropertySearchExpression
    {
        ISPListAttribute Attribute { get; }
        ISPSearchCondition SearchCondition { get; }
        ISPSimpleExpressionValue AttributeValue { get; }
    }

    public interface ISPSearchExpressionSet
    {
        ISPSearchExpressions Expressions { get; }
    }

    #endregion

    #region Version

    /// <summary>
    /// NextMajorVersion and NextMinorVersion are the only members that can't be set; every other
    /// member can be both read and written, and Modified and Size are kept as strings.
    /// </summary>
    public interface ISPVersion
    {
        string CurrentVersion { get; set; }
        string NextMajorVersion { get; }
        string NextMinorVersion { get; }
        string ModifiedBy { get; set; }
        bool IsMajor { get; set; }
        string Comment { get; set; }
        string Url { get; set; }
        string Modified { get; set; }
        string Size { get; set; }
    }

    #endregion
}
