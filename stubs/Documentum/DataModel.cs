// Stand-in for the DFS .NET SDK data model (Emc.Documentum.FS.DataModel.Core.*): identities, profiles,
// data objects, properties and structured queries, with the members part 001 calls.
using System;
using System.Collections.Generic;
using Emc.Documentum.FS.DataModel.Core.Content;
using Emc.Documentum.FS.DataModel.Core.Properties;

namespace Emc.Documentum.FS.DataModel.Core.Context
{
    public class RepositoryIdentity
    {
        public RepositoryIdentity(String repositoryName, String userName, String password, String domain)
        {
            RepositoryName = repositoryName;
            UserName = userName;
            Password = password;
            Domain = domain;
        }

        public String RepositoryName { get; set; }
        public String UserName { get; set; }
        public String Password { get; set; }
        public String Domain { get; set; }
    }
}

namespace Emc.Documentum.FS.DataModel.Core.Content
{
    /// <summary>
    /// Only MTOM is defined in this stub, while the DFS SDK's ContentTransferMode also offers other
    /// modes, such as Base64.
    /// </summary>
    public enum ContentTransferMode { MTOM }
}

namespace Emc.Documentum.FS.DataModel.Core.Profiles
{
    public class ContentTransferProfile
    {
        public ContentTransferMode TransferMode { get; set; }
    }
}

namespace Emc.Documentum.FS.DataModel.Core.Properties
{
    public class Property
    {
        private readonly String m_value;
        public Property(String name, String value) { Name = name; m_value = value; }
        public String Name { get; private set; }
        public String GetValueAsString() { return m_value; }
    }

    public class PropertySet
    {
        private readonly Dictionary<String, Property> m_properties = new Dictionary<String, Property>();
        public void Set(String name, String value) { m_properties[name] = new Property(name, value); }

        /// <summary>Null when the object has no such property.</summary>
        public Property Get(String name)
        {
            Property property;
            return m_properties.TryGetValue(name, out property) ? property : null;
        }
    }
}

namespace Emc.Documentum.FS.DataModel.Core
{
    public class DataObject
    {
        public DataObject(String type) { Type = type; Properties = new PropertySet(); }
        public String Type { get; private set; }
        public PropertySet Properties { get; private set; }
    }

    public class OperationOptions { }
}

namespace Emc.Documentum.FS.DataModel.Core.Query
{
    /// <summary>
    /// EQUAL is the only condition in this stub, while the DFS SDK's Condition also has others,
    /// such as NOT_EQUAL and CONTAINS.
    /// </summary>
    public enum Condition { EQUAL }

    public class PropertyExpression
    {
        public PropertyExpression(String property, Condition condition, String value)
        {
            Property = property;
            Condition = condition;
            Value = value;
        }

        public String Property { get; private set; }
        public Condition Condition { get; private set; }
        public String Value { get; private set; }
    }

    /// <summary>All expressions of the set must hold (AND).</summary>
    public class ExpressionSet
    {
        private readonly List<PropertyExpression> m_expressions = new List<PropertyExpression>();
        public void AddExpression(PropertyExpression expression) { m_expressions.Add(expression); }

        internal bool Matches(DataObject obj)
        {
            foreach (PropertyExpression expression in m_expressions)
            {
                Property property = obj.Properties.Get(expression.Property);
                if (property == null || !String.Equals(property.GetValueAsString(), expression.Value, StringComparison.Ordinal))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class StructuredQuery
    {
        private readonly List<String> m_repositories = new List<String>();
        public void AddRepository(String repositoryName) { m_repositories.Add(repositoryName); }
        public IList<String> Repositories { get { return m_repositories; } }
        public String ObjectType { get; set; }
        public ExpressionSet RootExpressionSet { get; set; }
    }

    public class QueryExecution
    {
        public QueryExecution(int startingIndex, int maxResultCount)
        {
            StartingIndex = startingIndex;
            MaxResultCount = maxResultCount;
        }

        public int StartingIndex { get; private set; }
        public int MaxResultCount { get; private set; }
    }

    public class QueryResult
    {
        public QueryResult() { DataObjects = new List<DataObject>(); }
        public List<DataObject> DataObjects { get; private set; }
    }
}
