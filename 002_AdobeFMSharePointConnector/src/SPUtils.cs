/*
 * Acts as a factory that lets callers obtain the connector's parameter, search-expression and
 * collection objects through interfaces alone. Every method builds and returns a fresh instance on
 * each call, so the factory keeps no state and shares none between the objects it hands out. The
 * search pieces compose: value objects from CreateSimpleExpressionValue feed
 * CreatePropertySearchExpression, and an expressions object from CreateSearchExpressions feeds
 * CreateSearchExpressionSet.
 */
using System.Runtime.InteropServices;


namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// With no class interface generated, COM clients reach these methods only through the ISPUtils
    /// interface the class implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class SPUtils : ISPUtils
    {

        #region ISPUtils Members

        public ISPSearchParam CreateSearchParam()
        {
            return new SPSearchParam();
        }

        public ISPObjectParam CreateObjectParam(SP_OBJECT_TYPE spObjectType)
        {
            return new SPObjectParam();
        }

        public ISPCheckInParam CreateCheckInParam()
        {
            return new SPCheckInParam();
        }

        public ISPCheckOutParam CreateCheckOutParam()
        {
            return new SPCheckOutParam();
        }

        public ISPDeleteParam CreateDeleteParam()
        {
            return new SPDeleteParam();
        }

        public ISPSearchExpressions CreateSearchExpressions()
        {
            return new SPSearchExpressions();
        }

        public ISPUploadParam CreateUploadParam()
        {
            return new SPUploadParam();
        }

        public ISPDownloadParam CreateDownloadParam()
        {
            return new SPDownloadParam();
        }

        /// <summary>
        /// The caller's expressions object is handed straight to the new set's constructor.
        /// </summary>
        public ISPSearchExpressionSet CreateSearchExpressionSet(ISPSearchExpressions SPSearchExpressions)
        {
            return (new SPSearchExpressionSet(SPSearchExpressions));
        }

        public ISPPropertySearchExpression CreatePropertySearchExpression(ISPListAttribute SPAttribute, ISPSearchCondition SPSearchCondition, ISPSimpleExpressionValue SPExpressionValue)
        {
            return (new SPPropertySearchExpression(SPAttribute, SPSearchCondition, SPExpressionValue));
        }
    
        public ISPSimpleExpressionValue CreateSimpleExpressionValue(string strVal)
        {
            return (new SPSimpleExpressionValue(strVal));
        }

        public ISPFullTextSearchExpression CreateFullTextSearchExpression(string strVal)
        {
            return (new SPFullTextSearchExpression(strVal));
        }

        public ISPCollection CreateSPCollection()
        {
            return (new SPCollection());
        }

        public ISPAttributeValuePairs CreateAttributeValuePairs()
        {
            return (new SPAttributeValuePairs());
        }

        public ISPRepositoryPreference CreateRepositoryPreference()
        {
            return (new SPRepositoryPreference());
        }

        /// <summary>
        /// The value arrives as a string and is paired with the given attribute in the new pair's
        /// constructor.
        /// </summary>
        public ISPAttributeValuePair CreateAttributeValuePair(ISPAttribute spAtt, string objVal)
        {
            return (new SPAttributeValuePair(spAtt, objVal));
        }

        #endregion
    }
}
