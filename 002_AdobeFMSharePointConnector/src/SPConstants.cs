using System;

namespace Adobe.FM.SharePoint.Connector
{
    internal class SPConstants
    {
        // CAML comparison operators a search condition maps to
        public static String SearchOpContains = "Contains";
        public static String SearchOpEqual = "Eq";
        public static String SearchOpNotEqual = "Neq";
        public static String SearchOpEarlierThan = "Lt";
        public static String SearchOpLaterThan = "Gt";
        public static String SearchOpGreaterThan = "Gt";
        public static String SearchOpLessThan = "Lt";

        // local dependency file and the list field that keeps the dependency list
        public static String DependencyAttrName = "checkoutWithDependents";
        public static String DependencyFieldName = "FMDependencyFile";
        public static String DependencyDelimiter = "|";
    }
}
