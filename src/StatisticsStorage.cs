/*
 * Keeps game statistics in memory as a single shared instance, in two maps: _data holds the
 * current value of each property per event, and _aggregateData holds lists of recorded event
 * snapshots. The constructor seeds _data by reflecting over the public nested types of
 * Seltalio.data.StatisticsDataPoints.Statistics, and ClearEventData resets one event the same way.
 * StoreValue and GetValue read and write single values, creating missing entries on demand, while
 * StoreEvent appends copies to the lists. GetJsonData writes both maps with type names, and
 * SetDataFromJson replaces them from such JSON, resolving only the types StorageTypeBinder admits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

public class StatisticsStorage
{
    /// <summary>
    /// Under TypeNameHandling.All, wraps each primitive with its type name, e.g. an int 5 becomes
    /// {"$type":"System.Int32","$value":5}, so a number in an object-typed slot keeps its exact
    /// type instead of coming back as Json.NET's default long or double.
    /// </summary>
    public sealed class PrimitiveJsonConverter : JsonConverter
    {
        /// <summary>
        /// The converter is used only for writing; reading the $type/$value wrapper is left to the
        /// serializer.
        /// </summary>
        public override bool CanRead { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return objectType.IsPrimitive;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            TypeNameHandling itemTypeNameHandling = serializer.TypeNameHandling;
            if (itemTypeNameHandling != TypeNameHandling.All)
            {
                writer.WriteValue(value);
            }
            else
            {
                writer.WriteStartObject();
                writer.WritePropertyName("$type");
                // Simple writes the namespace-qualified name; Full adds the assembly name and
                // version details.
                switch (serializer.TypeNameAssemblyFormat)
                {
                    case System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple:
                        writer.WriteValue(value.GetType().FullName);
                        break;
                    case System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full:
                        writer.WriteValue(value.GetType().AssemblyQualifiedName);
                        break;
                }
                writer.WritePropertyName("$value");
                writer.WriteValue(value);
                writer.WriteEndObject();
            }

        }
    }

    /// <summary>
    /// Admits only the types that GetJsonData writes: the storage data, its dictionaries and lists,
    /// strings and primitives.
    /// </summary>
    private sealed class StorageTypeBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
    {
        /// <summary>
        /// The base binder resolves the name first, and any type IsAllowed rejects makes the whole
        /// deserialization throw.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = base.BindToType(assemblyName, typeName);
            if (!IsAllowed(type))
                throw new JsonSerializationException("Unexpected type in statistics data: " + typeName);
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                // Generic arguments are checked recursively, so Dictionary<string,
                // List<Dictionary<string, object>>> passes, while a List of any other class fails.
                return (definition == typeof(Dictionary<,>) || definition == typeof(List<>)) && type.GetGenericArguments().All(IsAllowed);
            }
            return type == typeof(StorageData) || type == typeof(object) || type == typeof(string) || type.IsPrimitive;
        }
    }

    private static StatisticsStorage _instance;
    private Dictionary<string, Dictionary<string,object>> _data = new Dictionary<string, Dictionary<string, object>>();

    private Dictionary<string, List<Dictionary<string, object>>> _aggregateData;

    #region Properties

    public static StatisticsStorage instance
    {
        get { if (_instance == null)
                _instance = new StatisticsStorage();
              return _instance; }
    }

    public Dictionary<string, List<Dictionary<string, object>>> aggregateData
    {
        // The copy is shallow: adding or removing keys on it leaves storage unchanged, but the
        // lists it holds are the stored ones.
        get { return new Dictionary<string, List<Dictionary<string, object>>>(_aggregateData); }
    }

    #endregion

    #region Initilization

    private StatisticsStorage()
    {
        Type t = typeof(Seltalio.data.StatisticsDataPoints.Statistics);
        // Each public nested type names an event, and its properties name the values recorded for
        // that event.
        Type[] nestedTypes = t.GetNestedTypes(BindingFlags.Static | BindingFlags.Public);
        for (int i = 0; i < nestedTypes.Length; i++)
        {
            PropertyInfo[] properties = nestedTypes[i].GetProperties();
            Dictionary<string, object> dataMapping = new Dictionary<string, object>();
            foreach (PropertyInfo property in properties)
            {
                // Reference-typed properties start as null and value types at their default, e.g.
                // an int property at 0 and a bool at false.
                if(!property.PropertyType.IsValueType)
                    dataMapping.Add(property.Name, null);
                else
                    dataMapping.Add(property.Name, Activator.CreateInstance(property.PropertyType));
            }

            if (!_data.ContainsKey(nestedTypes[i].Name))
                _data.Add(nestedTypes[i].Name, dataMapping);
        }
        _aggregateData = new Dictionary<string, List<Dictionary<string, object>>>();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Accepts any event and property name, not only those seeded from Statistics, and overwrites
    /// any earlier value.
    /// </summary>
    public void StoreValue(string eventName, string propertyName, object value)
    {
        if (!_data.ContainsKey(eventName))
            _data.Add(eventName, new Dictionary<string, object>());
        Dictionary<string, object> eventData = _data[eventName];
        if (!eventData.ContainsKey(propertyName))
            eventData.Add(propertyName, null);

        eventData[propertyName] = value;
    }

    public T GetValue<T>(string eventName, string propertyName)
    {
        if (!_data.ContainsKey(eventName))
            _data.Add(eventName, new Dictionary<string, object>());
        Dictionary<string, object> eventData = _data[eventName];
        if (!eventData.ContainsKey(propertyName))
            eventData.Add(propertyName, typeof(T).IsValueType || typeof(T).GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(typeof(T)) : null);

        // Throws InvalidCastException when the stored value has another type, e.g. a long asked
        // for as int.
        return (T)eventData[propertyName];        
    }

    public void StoreEvent(string eventName, Dictionary<string, object> eventData)
    {
        if (!_aggregateData.ContainsKey(eventName))
            _aggregateData.Add(eventName, new List<Dictionary<string, object>>());

        List<Dictionary<string, object>> data = _aggregateData[eventName];
        if(data!=null)
            data.Add(new Dictionary<string, object>(eventData));
    }

    /// <summary>
    /// Only events already in _data whose name matches a nested type exactly (ordinal,
    /// case-sensitive) are reset to defaults; other names are ignored.
    /// </summary>
    public void ClearEventData(string eventName)
    {
        if (_data.ContainsKey(eventName))
        {
            Type t = typeof(Seltalio.data.StatisticsDataPoints.Statistics);
            Type[] nestedTypes = t.GetNestedTypes(BindingFlags.Static | BindingFlags.Public);
            Type eventType = null;
            for (int i = 0; i < nestedTypes.Length; i++)
            {
                if (String.Compare(nestedTypes[i].Name, eventName, StringComparison.Ordinal) == 0)
                    eventType = nestedTypes[i];
            }

            if (eventType != null)
            {
                Dictionary<string, object> dataMapping = new Dictionary<string, object>();
                PropertyInfo[] properties = eventType.GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    if (!property.PropertyType.IsValueType)
                        dataMapping.Add(property.Name, null);
                    else
                        dataMapping.Add(property.Name, Activator.CreateInstance(property.PropertyType));
                }
                _data[eventName] = dataMapping;
            }
        }
    }

    /// <summary>
    /// Empties each named list but keeps its key; unknown names are skipped.
    /// </summary>
    public void ClearStoredEvents(params string[] eventNames)
    {
        foreach (var eventName in eventNames)
        {
            if (_aggregateData.ContainsKey(eventName))
                _aggregateData[eventName].Clear();
        }
    }

    public string GetJsonData()
    {
        StorageData d = new StorageData();
        d.currentEventData = _data;
        d.aggregateData = _aggregateData;

        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.All;

        // Inserted at index 0 so it takes precedence over any other converter for primitives.
        settings.Converters.Insert(0, new PrimitiveJsonConverter());

        // The live dictionaries are serialized directly, with a $type entry on every object and
        // wrapped primitive.
        return JsonConvert.SerializeObject(d, Formatting.Indented, settings);
    }

    public Dictionary<string, object> GetPropertiesForEvent(string eventName)
    {
        // Throws KeyNotFoundException for an unknown event, and returns the stored dictionary
        // itself, so edits to it change the storage.
        return _data[eventName];
    }

    public void SetDataFromJson(string jsonData)
    {
        // Null or empty input leaves the current data untouched; otherwise both maps are replaced
        // wholesale by what the JSON holds.
        if (!string.IsNullOrEmpty(jsonData))
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.All;
            settings.SerializationBinder = new StorageTypeBinder();

            StorageData d = JsonConvert.DeserializeObject<StorageData>(jsonData, settings);
            _data = d.currentEventData;
            _aggregateData = d.aggregateData;
        }
    }
    #endregion

    public string GetJsonForKey(string eventName)
    {
        if (_data.ContainsKey(eventName))
        {
            // Written without type names, unlike GetJsonData, so this output is not meant for
            // SetDataFromJson.
            return JsonConvert.SerializeObject(_data[eventName]);
        }
        // An unknown event yields an empty string rather than an error.
        return string.Empty;
    }

    [Serializable]
    public class StorageData
    {
        public Dictionary<string, Dictionary<string, object>> currentEventData;
        public Dictionary<string, List<Dictionary<string, object>>> aggregateData;
    }
}
