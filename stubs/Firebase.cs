// Stand-in for the Firebase Unity SDK: app setup, the editor database url, an in-memory
// Realtime Database, and Analytics that prints its events to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableMissing,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public string DatabaseUrl { get; internal set; }

        public static DependencyStatus CheckDependencies()
        {
            // This stub reports Available on every call and never inspects the device, unlike the
            // Firebase SDK, which can report a missing or outdated Google Play services dependency
            // on Android.
            return DependencyStatus.Available;
        }

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return Task.FromResult(CheckDependencies());
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.DatabaseUrl = url;
        }
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private readonly List<string[]> disconnectRemovals = new List<string[]>();
        private JsonNode root;
        private long lastPushTicks;

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, new string[0]); }
        }

        public DatabaseReference GetReference(string path)
        {
            return string.IsNullOrEmpty(path) ? RootReference : RootReference.Child(path);
        }

        // Simulates the connection dropping: the server runs the registered OnDisconnect removals.
        public void GoOffline()
        {
            foreach (string[] path in disconnectRemovals)
            {
                Write(path, null);
            }
            disconnectRemovals.Clear();
        }

        internal string NextPushKey()
        {
            // A push key in this stub is the current UTC tick count as 16 lowercase hex digits,
            // raised by one past the last key when the clock has not moved (last key ticks T,
            // clock still at T, next key T+1). Keys therefore stay unique and sort by creation
            // order. Firebase instead builds 20-character keys from a timestamp and random
            // characters.
            lastPushTicks = Math.Max(DateTime.UtcNow.Ticks, lastPushTicks + 1);
            return lastPushTicks.ToString("x16");
        }

        internal void AddDisconnectRemoval(string[] path)
        {
            disconnectRemovals.Add(path);
        }

        // Returns a deep copy of the node with object keys in ordinal order, or null if absent.
        internal JsonNode Read(string[] path)
        {
            JsonNode node = root;
            foreach (string key in path)
            {
                node = (node as JsonObject)?[key];
            }
            return SortedCopy(node);
        }

        // Stores an already normalized value; null removes the node and any parents left empty.
        internal void Write(string[] path, JsonNode value)
        {
            if (path.Length == 0)
            {
                root = value;
            }
            else if (value == null)
            {
                Remove(path);
            }
            else
            {
                if (!(root is JsonObject))
                {
                    root = new JsonObject();
                }
                JsonObject obj = (JsonObject)root;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    JsonObject next = obj[path[i]] as JsonObject;
                    if (next == null)
                    {
                        next = new JsonObject();
                        obj[path[i]] = next;
                    }
                    obj = next;
                }
                obj[path[path.Length - 1]] = value;
            }
        }

        private void Remove(string[] path)
        {
            List<JsonObject> chain = new List<JsonObject>();
            JsonObject obj = root as JsonObject;
            for (int i = 0; i < path.Length - 1 && obj != null; i++)
            {
                chain.Add(obj);
                obj = obj[path[i]] as JsonObject;
            }
            if (obj == null)
            {
                return;
            }
            obj.Remove(path[path.Length - 1]);
            for (int i = path.Length - 2; i >= 0 && obj.Count == 0; i--)
            {
                chain[i].Remove(path[i]);
                obj = chain[i];
            }
            if (root is JsonObject top && top.Count == 0)
            {
                root = null;
            }
        }

        // Turns any JSON into the form Firebase keeps: no nulls, no empty objects, arrays as
        // objects keyed "0", "1", ...; returns null when nothing is left.
        internal static JsonNode Normalize(JsonNode node)
        {
            IEnumerable<KeyValuePair<string, JsonNode>> items;
            if (node is JsonObject obj)
            {
                items = obj;
            }
            else if (node is JsonArray array)
            {
                items = array.Select((n, i) => new KeyValuePair<string, JsonNode>(i.ToString(), n));
            }
            else if (node == null || node.GetValueKind() == JsonValueKind.Null)
            {
                return null;
            }
            else
            {
                return JsonNode.Parse(node.ToJsonString());
            }
            JsonObject result = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> item in items)
            {
                JsonNode child = Normalize(item.Value);
                if (child != null)
                {
                    result[item.Key] = child;
                }
            }
            return result.Count == 0 ? null : result;
        }

        private static JsonNode SortedCopy(JsonNode node)
        {
            if (node is JsonObject obj)
            {
                return new JsonObject(obj.OrderBy(p => p.Key, StringComparer.Ordinal)
                    .Select(p => new KeyValuePair<string, JsonNode>(p.Key, SortedCopy(p.Value))));
            }
            return node?.DeepClone();
        }
    }

    public class Query
    {
        internal readonly FirebaseDatabase database;
        internal readonly string[] path;
        private readonly string orderByChild;
        private readonly int limit;

        internal Query(FirebaseDatabase database, string[] path, string orderByChild, int limit)
        {
            this.database = database;
            this.path = path;
            this.orderByChild = orderByChild;
            this.limit = limit;
        }

        public Query OrderByChild(string path)
        {
            return new Query(database, this.path, path, limit);
        }

        public Query LimitToFirst(int limit)
        {
            return new Query(database, path, orderByChild, limit);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            string key = path.Length == 0 ? null : path[path.Length - 1];
            // The task is already complete when it is returned, and it reads the in-memory tree.
            // The Firebase SDK completes it only after the server answers.
            return Task.FromResult(new DataSnapshot(key, Arrange(database.Read(path))));
        }

        private JsonNode Arrange(JsonNode node)
        {
            if (!(node is JsonObject obj) || (orderByChild == null && limit == 0))
            {
                return node;
            }
            List<KeyValuePair<string, JsonNode>> children = obj.ToList();
            children.Sort((a, b) =>
            {
                int order = orderByChild == null ? 0 : CompareValues(OrderValue(a.Value), OrderValue(b.Value));
                // Ties, and any unordered read through Read's SortedCopy, fall back to plain
                // ordinal key order here. That puts "10" before "9", whereas Firebase sorts keys
                // that parse as 32-bit integers first and in numeric order.
                return order != 0 ? order : string.CompareOrdinal(a.Key, b.Key);
            });
            IEnumerable<KeyValuePair<string, JsonNode>> kept = limit > 0 ? children.Take(limit) : children;
            return new JsonObject(kept.Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value.DeepClone())));
        }

        private JsonNode OrderValue(JsonNode node)
        {
            foreach (string key in orderByChild.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                node = (node as JsonObject)?[key];
            }
            return node;
        }

        // Missing first, then booleans, numbers, strings, and objects last.
        private static int Category(JsonNode node)
        {
            if (node == null)
            {
                return 0;
            }
            if (node is JsonObject)
            {
                return 4;
            }
            switch (node.GetValueKind())
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return 1;
                case JsonValueKind.Number:
                    return 2;
                case JsonValueKind.String:
                    return 3;
                default:
                    return 0;
            }
        }

        private static int CompareValues(JsonNode a, JsonNode b)
        {
            int category = Category(a);
            if (category != Category(b))
            {
                return category.CompareTo(Category(b));
            }
            switch (category)
            {
                case 1:
                    return a.GetValue<bool>().CompareTo(b.GetValue<bool>());
                case 2:
                    return a.GetValue<double>().CompareTo(b.GetValue<double>());
                case 3:
                    return string.CompareOrdinal(a.GetValue<string>(), b.GetValue<string>());
                default:
                    return 0;
            }
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase database, string[] path)
            : base(database, path, null, 0)
        {
        }

        public string Key
        {
            get { return path.Length == 0 ? null : path[path.Length - 1]; }
        }

        public DatabaseReference Child(string pathString)
        {
            string[] keys = pathString.Split('/', StringSplitOptions.RemoveEmptyEntries);
            return new DatabaseReference(database, path.Concat(keys).ToArray());
        }

        public DatabaseReference Push()
        {
            return Child(database.NextPushKey());
        }

        public Task SetValueAsync(object value)
        {
            database.Write(path, value == null ? null : FirebaseDatabase.Normalize(JsonSerializer.SerializeToNode(value)));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string json)
        {
            database.Write(path, FirebaseDatabase.Normalize(JsonNode.Parse(json)));
            return Task.CompletedTask;
        }

        public OnDisconnect OnDisconnect()
        {
            return new OnDisconnect(database, path);
        }
    }

    public class OnDisconnect
    {
        private readonly FirebaseDatabase database;
        private readonly string[] path;

        internal OnDisconnect(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        public Task RemoveValue()
        {
            database.AddDisconnectRemoval(path);
            return Task.CompletedTask;
        }
    }

    public class DataSnapshot
    {
        private readonly JsonNode value;

        internal DataSnapshot(string key, JsonNode value)
        {
            Key = key;
            this.value = value;
        }

        public string Key { get; }

        public long ChildrenCount
        {
            get { return (value as JsonObject)?.Count ?? 0; }
        }

        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                JsonObject obj = value as JsonObject;
                return obj == null
                    ? Enumerable.Empty<DataSnapshot>()
                    : obj.Select(p => new DataSnapshot(p.Key, p.Value)).ToList();
            }
        }

        public string GetRawJsonValue()
        {
            return value?.ToJsonString();
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        private static volatile bool enabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            FirebaseAnalytics.enabled = enabled;
        }

        public static void LogEvent(string name)
        {
            Print("event " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Print("event " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Print("event " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetUserProperty(string name, string property)
        {
            Print("user property " + name + "=" + property);
        }

        private static void Print(string line)
        {
            // Disabling collection here only silences these console lines, because no event is
            // ever sent anywhere.
            if (enabled)
            {
                Console.WriteLine("Firebase Analytics: " + line);
            }
        }
    }
}
