/*
 * Exposes one named dictionary of one session as IDictionary<string, DataType> over a single
 * DynamoDB table, with no in-memory copy. Each item sits in the partition SessionId + "-" + Name
 * and is keyed within it by ObjKey, with the value in ObjValue as serialized bytes. Point
 * operations (Add, ContainsKey, TryGetValue, Remove and the indexer) make one table call each.
 * Keys, Values, Count and enumeration query the whole partition page by page and return results
 * built before they return. Writes serialize first and reads deserialize last; failures are
 * reported to StorageEvents and rethrown, except a missing key in the getter and anything in
 * Remove.
 */
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Table = Amazon.DynamoDBv2.DocumentModel.Table;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A dictionary of objects stored in DynamoDB.
    /// </summary>
    /// <typeparam name="DataType">The object type.</typeparam>
    internal class DynamoDBStorageDictionary<DataType> : DynamoDBBase, IDictionary<String, DataType>
    {
        /// <summary>
        /// Second half of the partition key; together with SessionId it selects which items belong
        /// to this dictionary.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// First half of the partition key, joined to Name with a hyphen in every table call.
        /// </summary>
        public string SessionId { get; private set; }
        /// <summary>
        /// Copied into every GetItem and Query request; when false, DynamoDB may serve eventually
        /// consistent reads that do not yet show a write just made.
        /// </summary>
        public bool EnforceConsistentRead { get; private set; }

        /// <summary>
        /// Only stores the three values and makes no table call. All three stay fixed for the life
        /// of the instance because their setters are private and nothing else sets them.
        /// </summary>
        public DynamoDBStorageDictionary(string sessionId, string dictName, bool enforceConsistentRead)
        {
            SessionId = sessionId;
            Name = dictName;
            EnforceConsistentRead = enforceConsistentRead;
        }

        /// <summary>
        /// Mirrors Dictionary.Add: it inserts only when the item has no ObjValue yet and otherwise
        /// throws ArgumentException. To replace a value, use the indexer setter, which writes
        /// unconditionally.
        /// </summary>
        public void Add(string key, DataType value)
        {
            try
            {
                // Serialization runs before a pooled table is taken, so a value the
                // BinaryFormatter cannot serialize fails without using a connection; a null value
                // gives null data.
                byte[] data = Serialize<DataType>(value);
                using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
                using (var performanceLogger = new PerformanceLogger())
                {
                    var document = new Document();

                    // Partition key plus range key. Every method builds the key the same way, so a
                    // change here alone would leave the other members looking for items in a
                    // different partition.
                    document["DictionaryName"] = SessionId + "-" + Name;
                    document["ObjKey"] = key;
                    document["ObjValue"] = data;

                    // An ExpectedValue of false means ObjValue must not exist. DynamoDB checks
                    // this atomically with the put, so two concurrent Adds of one key cannot both
                    // succeed.
                    var putItemConfig = new PutItemOperationConfig();
                    putItemConfig.ExpectedState = new ExpectedState();
                    putItemConfig.ExpectedState.ExpectedValues = new Dictionary<string, ExpectedValue>
                    {
                        {"ObjValue", new ExpectedValue(false)}
                    };
                    // Nothing of the old item is needed, because the put only succeeds when no
                    // value existed.
                    putItemConfig.ReturnValues = ReturnValues.None;

                    // GetStorageMessage returns null before formatting or walking the stack when
                    // debug logging is off, and AddMessage ignores null, so the log call costs
                    // little in that case.
                    performanceLogger.AddMessage(GetStorageMessage("Name: {0}, Key: {1}, writing {2} b", Name, key, (data != null ? data.Length : 0)));

                    try
                    {
                        // This is a conditional put; a failed condition surfaces as
                        // ConditionalCheckFailedException and is translated below.
                        connection.GetTable().PutItem(document, putItemConfig);
                    }
                    catch (Amazon.DynamoDBv2.Model.ConditionalCheckFailedException e)
                    {
                        performanceLogger.AddMessage(GetStorageMessage("Item already existed. Name: {0}, key: {1}", Name, key));
                        // The SDK exception is kept as InnerException. This ArgumentException then
                        // also passes through the outer catch, so it is reported as critical
                        // before it is rethrown.
                        throw new ArgumentException("An element with the same key already exists in the Dictionary<TKey, TValue>", e);
                    }
                }
            }
            catch (Exception e)
            {
                // Each failure, including the translated duplicate-key error, is reported and then
                // rethrown with throw;, which keeps the original stack.
                StorageEvents.CriticalExceptionOccurred(e);
                throw;
            }
        }

        /// <summary>
        /// Fetches only the ObjKey attribute of the single item addressed by partition and key. A
        /// non-null document means the item exists, whether or not it holds a value.
        /// </summary>
        public bool ContainsKey(string key)
        {
            try
            {
                using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
                using (var performanceLogger = new PerformanceLogger())
                {
                    var config = new Amazon.DynamoDBv2.DocumentModel.GetItemOperationConfig();
                    config.ConsistentRead = true;
                    config.AttributesToGet = new List<string> { "ObjKey" };
                    config.ConsistentRead = this.EnforceConsistentRead;
                    // GetItem with hash and range addresses exactly one item, and the code treats
                    // a null result as no such item.
                    if (connection.GetTable().GetItem(SessionId + "-" + this.Name, key, config) != null)
                    {
                        performanceLogger.AddMessage(GetStorageMessage("True. Name: {0}, key: {1}", Name, key));
                        return true;
                    }
                    else
                    {
                        performanceLogger.AddMessage(GetStorageMessage("False. Name: {0}, key: {1}", Name, key));
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                StorageEvents.CriticalExceptionOccurred(e);
                throw;
            }
        }

        /// <summary>
        /// Builds a new list of every ObjKey in this dictionary's partition on each access. The
        /// list does not follow later table changes, and each access costs one Query per page.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                using (DynamoDBConnection connection = DynamoDBConnectionPool.GetConnection())
                using (var performanceLogger = new PerformanceLogger())
                {
                    QueryRequest request = new QueryRequest();

                    request.TableName = WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary);
                    // Equality on the partition key alone matches every item of this dictionary,
                    // returned in range-key order.
                    request.KeyConditions = new Dictionary<string, Condition> { { "DictionaryName", new Condition() { ComparisonOperator = Amazon.DynamoDBv2.ComparisonOperator.EQ, AttributeValueList = new List<AttributeValue> { new AttributeValue() { S = SessionId + "-" + this.Name } } } } };
                    request.AttributesToGet = new List<string> { "ObjKey" };
                    request.ConsistentRead = this.EnforceConsistentRead;

                    // A partition larger than one response can carry is read page by page, each
                    // Query starting after the last key of the one before.
                    List<string> values = new List<string>();
                    QueryResponse response;
                    do
                    {
                        response = connection.GetConnection().Query(request);
                        foreach (var item in response.Items)
                        {
                            string key = item["ObjKey"].S;

                            values.Add(key);
                        }
                        // A null or empty LastEvaluatedKey ends the loop, so a partition that fits
                        // in one response is read with a single Query.
                        request.ExclusiveStartKey = response.LastEvaluatedKey;
                    } while (response.LastEvaluatedKey != null && response.LastEvaluatedKey.Count > 0);

                    performanceLogger.AddMessage(GetStorageMessage("Contains {0} keys, Name: {1}", values.Count, Name));

                    return values;
                }
            }
        }

        /// <summary>
        /// Deletes by partition and key. Asking for all old attributes lets the return value
        /// distinguish a real delete from a delete of an absent key.
        /// </summary>
        public bool Remove(string key)
        {
            using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
            using (var performanceLogger = new PerformanceLogger())
            {
                var document = new Document();

                document["DictionaryName"] = SessionId + "-" + this.Name;
                document["ObjKey"] = key;

                var deleteItemConfig = new DeleteItemOperationConfig();
                deleteItemConfig.ReturnValues = ReturnValues.AllOldAttributes;

                // A non-null document is read as the item having existed, so removing an absent
                // key returns false, as Dictionary.Remove does.
                if (connection.GetTable().DeleteItem(document, deleteItemConfig) != null)
                {
                    performanceLogger.AddMessage(GetStorageMessage("True. Name: {0}, key: {1}", Name, key));
                    return true;
                }
                else
                {
                    performanceLogger.AddMessage(GetStorageMessage("False. Name: {0}, key: {1}", Name, key));
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the same single-item GetItem as the indexer getter, but an absent key gives false
        /// and default(DataType) instead of an exception.
        /// </summary>
        public bool TryGetValue(string key, out DataType value)
        {
            try
            {
                using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
                using (var performanceLogger = new PerformanceLogger())
                {
                    var config = new Amazon.DynamoDBv2.DocumentModel.GetItemOperationConfig();
                    config.ConsistentRead = this.EnforceConsistentRead;
                    var document = connection.GetTable().GetItem(SessionId + "-" + this.Name, key, config);

                    if (document == null)
                    {
                        performanceLogger.AddMessage(GetStorageMessage("False, Name: {0}, Key: {1}", Name, key));
                        // The out parameter must be assigned on every path, so the miss case sets
                        // it to default(DataType).
                        value = default(DataType);
                        return false;
                    }
                    else
                    {
                        // Explicit conversion of the DynamoDB entry to byte[]; Deserialize maps
                        // null or empty bytes to default(DataType), so a value stored as null
                        // comes back as default.
                        byte[] valueBytes = (byte[])document["ObjValue"];
                        performanceLogger.AddMessage(GetStorageMessage("True, Name: {0}, Key: {1}, retrieved {2} b", Name, key, (valueBytes != null ? valueBytes.Length : 0)));
                        value = Deserialize<DataType>(valueBytes);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                StorageEvents.CriticalExceptionOccurred(e);
                throw;
            }
        }

        public ICollection<DataType> Values
        {
            get
            {
                using (DynamoDBConnection connection = DynamoDBConnectionPool.GetConnection())
                using (var performanceLogger = new PerformanceLogger())
                {
                    QueryRequest request = new QueryRequest();

                    request.TableName = WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary);
                    request.KeyConditions = new Dictionary<string, Condition> { { "DictionaryName", new Condition() { ComparisonOperator = Amazon.DynamoDBv2.ComparisonOperator.EQ, AttributeValueList = new List<AttributeValue> { new AttributeValue() { S = SessionId + "-" + this.Name } } } } };
                    request.AttributesToGet = new List<string> { "ObjValue" };
                    request.ConsistentRead = this.EnforceConsistentRead;

                    // Values come back in the table's range-key order, which is the same order
                    // Keys produces for the same partition; pages are read as in Keys.
                    List<DataType> values = new List<DataType>();
                    QueryResponse response;
                    do
                    {
                        response = connection.GetConnection().Query(request);
                        foreach (var item in response.Items)
                        {
                            // B is a MemoryStream, so the stream overload of Deserialize is used;
                            // unlike the byte[] overload, it has no null or empty check.
                            DataType value = Deserialize<DataType>(item["ObjValue"].B);

                            values.Add(value);
                        }
                        request.ExclusiveStartKey = response.LastEvaluatedKey;
                    } while (response.LastEvaluatedKey != null && response.LastEvaluatedKey.Count > 0);

                    performanceLogger.AddMessage(GetStorageMessage("Contains {0} values, Name: {1}", values.Count, Name));

                    return values;
                }
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an absent key, like Dictionary; the setter
        /// inserts or overwrites without any condition.
        /// </summary>
        public DataType this[string key]
        {
            get
            {
                try
                {
                    using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
                    using (var performanceLogger = new PerformanceLogger())
                    {
                        var config = new Amazon.DynamoDBv2.DocumentModel.GetItemOperationConfig();
                        config.ConsistentRead = this.EnforceConsistentRead;
                        Document document = connection.GetTable().GetItem(SessionId + "-" + this.Name, key, config);

                        if (document == null)
                        {
                            performanceLogger.AddMessage(GetStorageMessage("Key not found. Name: {0}, Key: {1}", Name, key ?? ""));
                            throw new KeyNotFoundException("key");
                        }
                        else
                        {
                            byte[] valueBytes = (byte[])document["ObjValue"];
                            performanceLogger.AddMessage(GetStorageMessage("Name: {0}, Key: {1}, retrieved {2} b", Name, key ?? "", (valueBytes != null ? valueBytes.Length : 0)));
                            return Deserialize<DataType>(valueBytes);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A missing key is ordinary dictionary behaviour, so it is rethrown without
                    // being reported as a critical storage error.
                    if (!(e is KeyNotFoundException))
                    {
                        StorageEvents.CriticalExceptionOccurred(e);
                    }
                    throw;
                }
            }
            // Unconditional put: it replaces any existing item, including one made by Add, and
            // never raises the duplicate-key error.
            set
            {
                try
                {
                    byte[] data = Serialize(value);
                    using (DynamoDBTable connection = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
                    using (var performanceLogger = new PerformanceLogger())
                    {
                        var document = new Document();

                        document["DictionaryName"] = SessionId + "-" + this.Name;
                        document["ObjKey"] = key;
                        document["ObjValue"] = data;

                        performanceLogger.AddMessage(GetStorageMessage("Name: {0}, Key: {1}, writing {2} b", Name, key ?? "", (data != null ? data.Length : 0)));

                        connection.GetTable().PutItem(document);
                    }
                }
                catch (Exception e)
                {
                    StorageEvents.CriticalExceptionOccurred(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Forwards to Add(key, value), so a duplicate key throws the same ArgumentException.
        /// </summary>
        public void Add(KeyValuePair<string, DataType> item)
        {
            this.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Keys is fully materialized before any removal starts, so deleting does not disturb the
        /// loop; each key is one more table call, so n keys cost a query per page + n requests.
        /// </summary>
        public void Clear()
        {
            using (var performanceLogger = new PerformanceLogger())
            {
                performanceLogger.AddMessage(GetStorageMessage("Name: {0}", Name));
                foreach (var key in this.Keys)
                {
                    this.Remove(key);
                }
            }
        }

        /// <summary>
        /// Contains, CopyTo and Remove(KeyValuePair) all throw NotSupportedException; code that
        /// needs the pairs should enumerate the dictionary instead.
        /// </summary>
        public bool Contains(KeyValuePair<string, DataType> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Because this throws, helpers that copy an ICollection through CopyTo, such as the
        /// List&lt;T&gt; constructor, fail on this dictionary.
        /// </summary>
        public void CopyTo(KeyValuePair<string, DataType>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Counts without deserializing by summing the Count of each page. Each access is a full
        /// partition query, so a loop that tests Count repeatedly pays one Query per page every
        /// time.
        /// </summary>
        public int Count
        {
            get
            {
                try
                {
                    using (DynamoDBConnection connection = DynamoDBConnectionPool.GetConnection())
                    using (var performanceLogger = new PerformanceLogger())
                    {
                        QueryRequest request = new QueryRequest();

                        request.TableName = WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary);
                        request.KeyConditions = new Dictionary<string, Condition> { { "DictionaryName", new Condition() { ComparisonOperator = Amazon.DynamoDBv2.ComparisonOperator.EQ, AttributeValueList = new List<AttributeValue> { new AttributeValue() { S = SessionId + "-" + this.Name } } } } };
                        // Only the count is used, so no attribute names are requested.
                        request.AttributesToGet = new List<string>();
                        request.ConsistentRead = this.EnforceConsistentRead;

                        // The counts of all pages are added up, the pages read as in Keys.
                        int count = 0;
                        QueryResponse response;
                        do
                        {
                            response = connection.GetConnection().Query(request);
                            // A null Count on a response adds zero.
                            count += response.Count ?? 0;
                            request.ExclusiveStartKey = response.LastEvaluatedKey;
                        } while (response.LastEvaluatedKey != null && response.LastEvaluatedKey.Count > 0);
                        performanceLogger.AddMessage(GetStorageMessage("Name: {0}, {1} values", Name, count));

                        return count;
                    }
                }
                catch (Exception e)
                {
                    StorageEvents.CriticalExceptionOccurred(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Add, the indexer setter, Remove(key) and Clear all write to the table, so the collection
        /// reports itself as writable.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, DataType> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the whole partition into a list before returning. The enumerator therefore works
        /// on a snapshot after the connection is disposed, and removing keys while iterating does
        /// not disturb it.
        /// </summary>
        public IEnumerator<KeyValuePair<string, DataType>> GetEnumerator()
        {
            try
            {
                using (DynamoDBConnection connection = DynamoDBConnectionPool.GetConnection())
                using (var performanceLogger = new PerformanceLogger())
                {
                    QueryRequest request = new QueryRequest();

                    request.TableName = WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary);
                    request.KeyConditions = new Dictionary<string, Condition> { { "DictionaryName", new Condition() { ComparisonOperator = Amazon.DynamoDBv2.ComparisonOperator.EQ, AttributeValueList = new List<AttributeValue> { new AttributeValue() { S = SessionId + "-" + this.Name } } } } };
                    // No AttributesToGet is set here, so whole items come back with both ObjKey
                    // and ObjValue.
                    request.ConsistentRead = this.EnforceConsistentRead;

                    List<KeyValuePair<string, DataType>> kvp = new List<KeyValuePair<string, DataType>>();

                    // Pages are read as in Keys.
                    QueryResponse response;
                    do
                    {
                        response = connection.GetConnection().Query(request);
                        foreach (var item in response.Items)
                        {
                            string key = item["ObjKey"].S;
                            DataType val = Deserialize<DataType>(item["ObjValue"].B);
                            kvp.Add(new KeyValuePair<string, DataType>(key, val));
                        }
                        request.ExclusiveStartKey = response.LastEvaluatedKey;
                    } while (response.LastEvaluatedKey != null && response.LastEvaluatedKey.Count > 0);

                    performanceLogger.AddMessage(GetStorageMessage("Name: {0}, {1} values", Name, kvp.Count));

                    return kvp.GetEnumerator();
                }
            }
            catch (Exception e)
            {
                StorageEvents.CriticalExceptionOccurred(e);
                throw;
            }
        }

        /// <summary>
        /// Non-generic enumeration returns an enumerator over the same kind of snapshot.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
