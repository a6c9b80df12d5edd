// Stand-in for the DynamoDB client of the AWS SDK for Unity (Amazon.DynamoDBv2, .Model,
// .DataModel, .DocumentModel): the game server's tables, kept on disk as one file a table and
// region, persistentDataPath/DynamoDB/<region>/<table>.json, holding the items in DynamoDB's own
// JSON form ([{"Unique_Id":{"S":"..."},"LevelNo":{"N":"3"}}, ...]) in key order; a table without
// a file is empty. Calls answer at once, on the caller's thread, through the callback, with either
// the answer or the exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.DynamoDBv2
{
    public interface IAmazonDynamoDB
    {
        void QueryAsync(QueryRequest request, AmazonServiceCallback<QueryRequest, QueryResponse> callback, AsyncOptions options = null);
    }

    public class AmazonDynamoDBClient : IAmazonDynamoDB
    {
        internal RegionEndpoint Region { get; private set; }

        /// <summary>
        /// The credentials argument is dropped and never used, so no request here is signed or
        /// refused. The SDK's client signs each request with the credentials, and a call fails when
        /// the service rejects them.
        /// </summary>
        public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region)
        {
            Region = region;
        }

        public void QueryAsync(QueryRequest request, AmazonServiceCallback<QueryRequest, QueryResponse> callback, AsyncOptions options = null)
        {
            QueryResponse response = null;
            Exception exception = null;
            try
            {
                response = TableStore.Query(Region, request);
            }
            catch (Exception e)
            {
                exception = e;
            }
            callback(new AmazonServiceResult<QueryRequest, QueryResponse>(response, exception));
        }
    }

    public class AmazonDynamoDBResult
    {
        public Exception Exception { get; private set; }

        internal AmazonDynamoDBResult(Exception exception)
        {
            Exception = exception;
        }
    }

    public class AmazonDynamoDBResult<T>
    {
        /// <summary>The item read, or null when the table holds none with that key.</summary>
        public T Result { get; private set; }
        public Exception Exception { get; private set; }

        internal AmazonDynamoDBResult(T result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }
    }

    public delegate void AmazonDynamoDBCallback(AmazonDynamoDBResult result);

    public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

    static class TableStore
    {
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

        static string PathOf(RegionEndpoint region, string table)
        {
            return Path.Combine(Application.persistentDataPath, "DynamoDB", region.SystemName, table + ".json");
        }

        internal static List<Dictionary<string, AttributeValue>> Load(RegionEndpoint region, string table)
        {
            string path = PathOf(region, table);
            if (!File.Exists(path))
                return new List<Dictionary<string, AttributeValue>>();
            return JsonSerializer.Deserialize<List<Dictionary<string, AttributeValue>>>(File.ReadAllText(path), json);
        }

        internal static void Save(RegionEndpoint region, string table, List<Dictionary<string, AttributeValue>> items)
        {
            string path = PathOf(region, table);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(items, json));
        }

        /// <summary>
        /// The items whose attributes equal every key condition ("A = :a AND B = :b", the only form
        /// the game uses); a query on an index reads the same items, those holding the index's key.
        /// They come in key order, reversed when ScanIndexForward is false. The callers set no
        /// Limit, so every answer is one page and LastEvaluatedKey stays null.
        /// </summary>
        internal static QueryResponse Query(RegionEndpoint region, QueryRequest request)
        {
            // ExclusiveStartKey and ReturnConsumedCapacity are never read. Every query here starts
            // from the first matching item and returns no consumed capacity. DynamoDB resumes from
            // ExclusiveStartKey, and reports capacity when it is asked for.
            List<KeyValuePair<string, AttributeValue>> conditions = new List<KeyValuePair<string, AttributeValue>>();
            // Any attribute may be named in a condition here, and a condition only filters the
            // items already stored. DynamoDB requires a key condition on the partition key of the
            // table or index, and rejects other attributes in KeyConditionExpression.
            foreach (string clause in Regex.Split(request.KeyConditionExpression, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                string[] sides = clause.Split('=');
                if (sides.Length != 2)
                    throw new NotSupportedException("Only key conditions of the form 'name = :value' are supported: " + clause);
                conditions.Add(new KeyValuePair<string, AttributeValue>(sides[0].Trim(), request.ExpressionAttributeValues[sides[1].Trim()]));
            }

            QueryResponse response = new QueryResponse();
            foreach (Dictionary<string, AttributeValue> item in Load(region, request.TableName))
                if (Matches(item, conditions))
                    response.Items.Add(item);
            if (!request.ScanIndexForward)
                response.Items.Reverse();
            return response;
        }

        internal static bool Matches(Dictionary<string, AttributeValue> item, List<KeyValuePair<string, AttributeValue>> conditions)
        {
            foreach (KeyValuePair<string, AttributeValue> condition in conditions)
            {
                AttributeValue value;
                if (!item.TryGetValue(condition.Key, out value) || Compare(value, condition.Value) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>Numbers compare as numbers, strings by their characters.</summary>
        internal static int Compare(AttributeValue a, AttributeValue b)
        {
            if (a.N != null && b.N != null)
                return decimal.Parse(a.N, NumberStyles.Float, CultureInfo.InvariantCulture)
                    .CompareTo(decimal.Parse(b.N, NumberStyles.Float, CultureInfo.InvariantCulture));
            // A string and a number with the same text compare equal here. For example, a
            // condition value S "3" matches an item holding N "3", because a.N and b.S both give
            // "3". DynamoDB treats values of different types as unequal. Strings are compared by
            // UTF-16 code units, while DynamoDB orders them by their UTF-8 bytes. The two orders
            // differ only between characters above U+FFFF and those from U+E000 to U+FFFF.
            return string.CompareOrdinal(a.S ?? a.N, b.S ?? b.N);
        }
    }
}

namespace Amazon.DynamoDBv2.Model
{
    public class AttributeValue
    {
        public string S { get; set; }
        public string N { get; set; }
    }

    public class QueryRequest
    {
        public string TableName { get; set; }
        public string IndexName { get; set; }
        public string KeyConditionExpression { get; set; }
        public Dictionary<string, AttributeValue> ExpressionAttributeValues { get; set; }
        public bool ScanIndexForward { get; set; } = true;
        public Dictionary<string, AttributeValue> ExclusiveStartKey { get; set; }
        public string ReturnConsumedCapacity { get; set; }
    }

    public class QueryResponse
    {
        public List<Dictionary<string, AttributeValue>> Items { get; private set; }
        public Dictionary<string, AttributeValue> LastEvaluatedKey { get; private set; }

        public QueryResponse()
        {
            Items = new List<Dictionary<string, AttributeValue>>();
        }
    }
}

namespace Amazon.DynamoDBv2.DataModel
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DynamoDBTableAttribute : Attribute
    {
        public string TableName { get; private set; }

        public DynamoDBTableAttribute(string tableName)
        {
            TableName = tableName;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DynamoDBPropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DynamoDBRangeKeyAttribute : DynamoDBPropertyAttribute
    {
    }

    /// <summary>
    /// Saves and loads objects of the game's data classes: the class's DynamoDBTable names the
    /// table, and its members marked DynamoDBHashKey, DynamoDBRangeKey and DynamoDBProperty are the
    /// columns, under their own names. A save updates the item with those keys (a member holding
    /// null removes its column) or adds it.
    /// </summary>
    public class DynamoDBContext
    {
        readonly IAmazonDynamoDB client;

        public DynamoDBContext(IAmazonDynamoDB client)
        {
            this.client = client;
        }

        public void SaveAsync<T>(T value, AmazonDynamoDBCallback callback)
        {
            Exception exception = null;
            try
            {
                Save(value);
            }
            catch (Exception e)
            {
                exception = e;
            }
            callback(new AmazonDynamoDBResult(exception));
        }

        public void LoadAsync<T>(object hashKey, AmazonDynamoDBCallback<T> callback)
        {
            LoadAsync<T>(hashKey, null, callback);
        }

        public void LoadAsync<T>(object hashKey, object rangeKey, AmazonDynamoDBCallback<T> callback)
        {
            T result = default(T);
            Exception exception = null;
            try
            {
                result = Load<T>(hashKey, rangeKey);
            }
            catch (Exception e)
            {
                exception = e;
            }
            callback(new AmazonDynamoDBResult<T>(result, exception));
        }

        RegionEndpoint Region
        {
            get { return ((AmazonDynamoDBClient)client).Region; }
        }

        void Save(object value)
        {
            Mapping map = new Mapping(value.GetType());
            AttributeValue hash = ToAttribute(map.HashKey.GetValue(value));
            AttributeValue range = map.RangeKey == null ? null : ToAttribute(map.RangeKey.GetValue(value));
            if (hash == null || (map.RangeKey != null && range == null))
                throw new InvalidOperationException("A key of the " + map.Table + " item has no value.");
            List<KeyValuePair<string, AttributeValue>> key = map.Key(hash, range);

            List<Dictionary<string, AttributeValue>> items = TableStore.Load(Region, map.Table);
            Dictionary<string, AttributeValue> item = items.Find(i => TableStore.Matches(i, key));
            if (item == null)
            {
                item = new Dictionary<string, AttributeValue>();
                items.Add(item);
            }
            foreach (Column column in map.Columns)
            {
                AttributeValue attribute = ToAttribute(column.GetValue(value));
                if (attribute == null)
                    item.Remove(column.Name);
                else
                    item[column.Name] = attribute;
            }
            items.Sort((a, b) => map.CompareKeys(a, b));
            TableStore.Save(Region, map.Table, items);
        }

        T Load<T>(object hashKey, object rangeKey)
        {
            Mapping map = new Mapping(typeof(T));
            List<KeyValuePair<string, AttributeValue>> key = map.Key(ToAttribute(hashKey), ToAttribute(rangeKey));
            Dictionary<string, AttributeValue> item = TableStore.Load(Region, map.Table).Find(i => TableStore.Matches(i, key));
            if (item == null)
                return default(T);
            T value = (T)Activator.CreateInstance(typeof(T));
            foreach (Column column in map.Columns)
            {
                AttributeValue attribute;
                if (item.TryGetValue(column.Name, out attribute))
                    column.SetValue(value, FromAttribute(attribute, column.Type));
            }
            return value;
        }

        static AttributeValue ToAttribute(object value)
        {
            if (value == null)
                return null;
            if (value is string)
                return new AttributeValue { S = (string)value };
            if (value is Enum)
                return new AttributeValue { N = Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture) };
            return new AttributeValue { N = Convert.ToString(value, CultureInfo.InvariantCulture) };
        }

        static object FromAttribute(AttributeValue attribute, Type type)
        {
            if (type == typeof(string))
                return attribute.S ?? attribute.N;
            if (type.IsEnum)
                return Enum.ToObject(type, long.Parse(attribute.N, CultureInfo.InvariantCulture));
            return Convert.ChangeType(attribute.N, type, CultureInfo.InvariantCulture);
        }

        class Column
        {
            readonly MemberInfo member;

            public Column(MemberInfo member)
            {
                this.member = member;
            }

            public string Name { get { return member.Name; } }

            public Type Type
            {
                get { return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType; }
            }

            public object GetValue(object target)
            {
                return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
            }

            public void SetValue(object target, object value)
            {
                if (member is FieldInfo)
                    ((FieldInfo)member).SetValue(target, value);
                else
                    ((PropertyInfo)member).SetValue(target, value);
            }
        }

        class Mapping
        {
            public readonly string Table;
            public readonly Column HashKey;
            public readonly Column RangeKey;
            public readonly List<Column> Columns = new List<Column>();

            public Mapping(Type type)
            {
                DynamoDBTableAttribute table = type.GetCustomAttribute<DynamoDBTableAttribute>();
                if (table == null)
                    throw new InvalidOperationException(type.Name + " is not marked with DynamoDBTable.");
                Table = table.TableName;
                foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
                {
                    DynamoDBPropertyAttribute mark = member.GetCustomAttribute<DynamoDBPropertyAttribute>();
                    if (mark == null)
                        continue;
                    Column column = new Column(member);
                    Columns.Add(column);
                    if (mark is DynamoDBHashKeyAttribute)
                        HashKey = column;
                    else if (mark is DynamoDBRangeKeyAttribute)
                        RangeKey = column;
                }
                if (HashKey == null)
                    throw new InvalidOperationException(type.Name + " has no member marked with DynamoDBHashKey.");
            }

            public List<KeyValuePair<string, AttributeValue>> Key(AttributeValue hash, AttributeValue range)
            {
                List<KeyValuePair<string, AttributeValue>> key = new List<KeyValuePair<string, AttributeValue>>();
                key.Add(new KeyValuePair<string, AttributeValue>(HashKey.Name, hash));
                if (RangeKey != null && range != null)
                    key.Add(new KeyValuePair<string, AttributeValue>(RangeKey.Name, range));
                return key;
            }

            public int CompareKeys(Dictionary<string, AttributeValue> a, Dictionary<string, AttributeValue> b)
            {
                int order = TableStore.Compare(a[HashKey.Name], b[HashKey.Name]);
                if (order == 0 && RangeKey != null)
                    order = TableStore.Compare(a[RangeKey.Name], b[RangeKey.Name]);
                return order;
            }
        }
    }
}

namespace Amazon.DynamoDBv2.DocumentModel
{
    /// <summary>The game keeps a field of this type but never loads a table into it.</summary>
    public class Table
    {
    }
}
