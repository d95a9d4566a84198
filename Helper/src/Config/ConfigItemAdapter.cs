/*
 * Maps the public properties of a derived class onto configuration items, in both directions, and
 * recurses into child objects. Load first runs an optional version update. It then calls a
 * per-type setter, compiled once from expression trees, which walks `cfg.Items` and switches on
 * the hash of each item name to assign the matching property. If recursion is on, it finally
 * builds child objects from sub-configurations through `NewObject`. `GetConfiguration` runs the
 * other way: it turns the cached property data into items and appends the configurations of
 * attributed children. Static caches hold property data per type, constructors per class name and
 * setters per type, each behind its own lock. The properties are also exposed as an
 * `IDictionary<string, double>` through `ConfigItem.ConvertToDouble`.
 */
using AgileObjects.ReadableExpressions;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

namespace Helper.Config
{
    public abstract class ConfigItemAdapter : IDictionary<string, double>, IConfigurableObject
    {
        /// <summary>
        /// Guards `s_propertyDict`. Both are read and filled only inside `GetPropertyData`.
        /// </summary>
        private static readonly object s_propertyDictLock = new object();
        private static readonly Dictionary<Type, Dictionary<string, CfgItemPropertyData>> s_propertyDict = new Dictionary<Type, Dictionary<string, CfgItemPropertyData>>();

        private static readonly object s_ctorDictLock = new object();
        /// <summary>
        /// Maps a configuration class name to a compiled constructor. A null entry is stored when
        /// the type has no `(Configuration)` constructor, so the lookup is not repeated and
        /// `NewObject` returns null.
        /// </summary>
        private static readonly Dictionary<string, Func<Configuration, object>> s_ctorDict = new Dictionary<string, Func<Configuration, object>>();

        private static readonly object s_setPropsDictLock = new object();
        /// <summary>
        /// Keyed by the adapter type, so two adapter types loaded from files that carry the same
        /// class name each compile their own setter.
        /// </summary>
        private static readonly Dictionary<Type, Action<ConfigItemAdapter, Configuration>> s_setPropsDict = new Dictionary<Type, Action<ConfigItemAdapter, Configuration>>();

        /// <summary>
        /// Caches the `ConfigurationAttribute` lookup per type; `Load`, `GetConfiguration` and the
        /// child checks all go through it.
        /// </summary>
        private static readonly AttributeCache<ConfigurationAttribute> s_configAttribCache = new AttributeCache<ConfigurationAttribute>();

        /// <summary>
        /// Per-instance reference to the shared per-type dictionary, filled lazily by
        /// `PropertyData`. Several instances share it, so it must not be modified.
        /// </summary>
        private Dictionary<string, CfgItemPropertyData> m_propertyData;

        protected ConfigItemAdapter()
        {
        }

        /// <summary>
        /// Loading happens in the base constructor, before a derived constructor body runs. Any
        /// assignment made in that body overwrites the loaded value.
        /// </summary>
        protected ConfigItemAdapter(Configuration cfg, bool recursive = true)
        {
            this.Load(cfg, recursive);
        }

        /// <summary>
        /// Returns `this` so `LoadAsync` can cast the result of the chained `new T().Load(cfg)`.
        /// </summary>
        private ConfigItemAdapter Load(Configuration cfg, bool recursive = true)
        {
            ConfigurationAttribute configAttribute = s_configAttribCache.Get(this.GetType());

            // The version step runs only when the type carries the attribute and `UpdateVersion`
            // is set. `OnUpdateVersion` is handed over as the callback that migrates old entries.
            if (configAttribute != null && configAttribute.UpdateVersion)
            {
                cfg.CheckAndUpdateVersion(
                    configAttribute.LatestVersion,
                    this.OnUpdateVersion,
                    configAttribute.SaveNewVersion);
            }

            // Assigns the plain properties first. This does nothing when `cfg` is null or has no
            // class name.
            this.SetConfigItemProperties(cfg);

            if (recursive)
            {
                var properties = this.GetType().GetProperties();

                foreach (var prop in properties)
                {
                    Type propType = prop.PropertyType;

                    // Only interfaces implemented by the declared property type are checked.
                    // `GetInterfaces` does not list a type itself, so a property declared as
                    // `IConfigurableObject` takes the enumerable branch instead.
                    if (propType.GetInterfaces().Contains(typeof(IConfigurableObject)))
                    {
                        configAttribute = s_configAttribCache.Get(propType);

                        if (configAttribute != null)
                        {
                            // The child is found by the `Name` of the attribute on the declared
                            // property type, not by the property name.
                            Configuration subCfg = cfg.GetSubConfigurationByName(configAttribute.Name);

                            // `NewObject` builds the type named in the sub-configuration's class
                            // name. When `subCfg` is null or has no class name, the property is
                            // set to null.
                            prop.SetValue(this, NewObject(subCfg));
                        }
                    }

                    else
                    {
                        // Handles collection properties: the element type must implement
                        // `IConfigurableObject` and carry `ConfigurationAttribute`.
                        Type enumType = EnumerableHelper.GetEnumerableType(prop.PropertyType);

                        if (enumType != null && enumType.GetInterfaces().Contains(typeof(IConfigurableObject)))
                        {
                            if (s_configAttribCache.IsDefined(enumType))
                            {
                                // Children are selected by class rather than name, and each is
                                // built with `NewObject`. `EnumerableHelper.Cast` converts the
                                // sequence to the element type so it can be assigned to the
                                // property.
                                var list = cfg.GetSubConfigurationsByClass(enumType);
                                var enumerable = EnumerableHelper.Cast(
                                    list.Select(subCfg => (IConfigurableObject)NewObject(subCfg)),
                                    enumType);

                                prop.SetValue(this, enumerable);
                            }
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Creates `T` with its parameterless constructor, so nothing is loaded there, then loads
        /// recursively from the file.
        /// </summary>
        static public async Task<T> LoadAsync<T>(string path, CancellationToken token)
            where T : ConfigItemAdapter, new()
        {
            // With `ConfigureAwait(false)`, the continuation, including `Load`, can run on a
            // thread-pool thread rather than the caller's context.
            var cfg = await Configuration.LoadConfigurationAsync(path, token, true).ConfigureAwait(false);
            return (T)new T().Load(cfg);
        }

        public void Save(string path)
        {
            // Saves under the name returned by `ConfigurationName`, unless the attribute supplies
            // its own name.
            this.GetConfiguration().SaveConfiguration(path, true);
        }

        public Task SaveAsync(string path)
        {
            // Both building the configuration, which reads every property, and writing it run on a
            // pool thread.
            return Task.Run(() => this.GetConfiguration().SaveConfiguration(path, true));
        }

        /// <summary>
        /// Called when old configuration entries should be updated to a new configuration version.
        /// </summary>
        /// <param name="cfg">The old configuration to update</param>
        protected virtual void OnUpdateVersion(Configuration cfg)
        {
        }

        #region IDictionary implementation

        #region Dictionary properties

        /// <summary>
        /// Builds the metadata for a type once, under the lock. Properties for which
        /// `CfgItemPropertyData.Create` returns null are skipped. `Dictionary.Add` throws if two
        /// public properties share a name.
        /// </summary>
        private static Dictionary<string, CfgItemPropertyData> GetPropertyData(Type type)
        {
            Dictionary<string, CfgItemPropertyData> propertyData;

            lock (s_propertyDictLock)
            {
                if (!s_propertyDict.TryGetValue(type, out propertyData))
                {
                    propertyData = new Dictionary<string, CfgItemPropertyData>();

                    // For a type that is not an adapter, an empty dictionary is returned but not
                    // cached, so each such call allocates a new one.
                    if (typeof(ConfigItemAdapter).IsAssignableFrom(type))
                    {
                        var props = type.GetProperties();

                        foreach (var prop in props)
                        {
                            var propData = CfgItemPropertyData.Create(prop);

                            if (propData != null)
                            {
                                propertyData.Add(prop.Name, propData);
                            }
                        }

                        s_propertyDict.Add(type, propertyData);
                    }
                }
            }

            return propertyData;
        }

        private Dictionary<string, CfgItemPropertyData> PropertyData
        {
            get
            {
                if (m_propertyData == null)
                {
                    m_propertyData = GetPropertyData(this.GetType());
                }

                return m_propertyData;
            }
        }

        #endregion Dictionary properties

        #region Dictionary interface

        int ICollection<KeyValuePair<string, double>>.Count => PropertyData.Count;

        ICollection<string> IDictionary<string, double>.Keys => PropertyData.Keys;

        /// <summary>
        /// Recomputed on every access as a new list of converted values; later property changes do
        /// not show in it.
        /// </summary>
        ICollection<double> IDictionary<string, double>.Values =>
            PropertyData.Values
                .Select(data => ConfigItem.ConvertToDouble(data.GetPropValue(this), data.ItemType))
                .ToList();

        /// <summary>
        /// Reports read-only because keys cannot be added or removed. Values can still be written
        /// through the indexer.
        /// </summary>
        bool ICollection<KeyValuePair<string, double>>.IsReadOnly => true;

        double IDictionary<string, double>.this[string key]
        {
            get
            {
                // An unknown key throws `KeyNotFoundException` from the dictionary indexer, in
                // both the getter and the setter.
                var propData = PropertyData[key];
                return ConfigItem.ConvertToDouble(propData.GetPropValue(this), propData.ItemType);
            }
            set
            {
                var propData = PropertyData[key];
                var val = ConfigItem.ConvertFromDouble(value, propData.ItemType);

                // `ConvertFromDouble` returns null for item types that have no numeric form. That
                // case becomes an `InvalidCastException` naming the type.
                if (val == null)
                {
                    throw new InvalidCastException(string.Format(
                        "The property {0} has the type {1} and cannot be set from a double value.",
                        key, ConfigItem.GetStringFromType(propData.ItemType)));
                }

                propData.SetPropValue(this, val);
            }
        }

        #endregion Dictionary interface

        public IEnumerable<CfgItemPropertyData> GetCfgItemProperties(UsageFlags usage)
        {
            // A property matches only if it has every flag in `usage`. Asking for two flags skips
            // properties that have just one of them.
            return PropertyData.Values.Where(prop => (prop.Usage & usage) == usage);
        }

        /// <summary>
        /// Static form for callers without an instance. For a type that is not an adapter, it
        /// yields nothing.
        /// </summary>
        static public IEnumerable<CfgItemPropertyData> GetCfgItemProperties(Type type, UsageFlags usage)
        {
            var propertyData = GetPropertyData(type);
            return propertyData.Values.Where(prop => (prop.Usage & usage) == usage);
        }

        /// <summary>
        /// Builds an object from the class name stored in `cfg`. A null `cfg` or an empty class
        /// name returns null.
        /// </summary>
        protected static object NewObject(Configuration cfg)
        {
            Func<Configuration, object> ctor = null;

            string className = cfg?.ClassName;

            if (!string.IsNullOrEmpty(className))
            {
                lock (s_ctorDictLock)
                {
                    if (!s_ctorDict.TryGetValue(className, out ctor))
                    {
                        var type = AssemblyHelper.GetTypeFromString(className);
                        // Only a public constructor taking one `Configuration` parameter
                        // qualifies.
                        var cfgCtor = type.GetConstructor(new[] { typeof(Configuration) });

                        if (cfgCtor != null)
                        {
                            ParameterExpression cfgParam = Expression.Parameter(typeof(Configuration));
                            NewExpression newExp = Expression.New(cfgCtor, cfgParam);
                            Expression<Func<Configuration, object>> lambda = Expression.Lambda<Func<Configuration, object>>(newExp, cfgParam);

                            // The compiled lambda lets each later creation run as a direct `new`
                            // instead of a reflection invoke. It is built under the lock, but
                            // invoked outside it.
                            ctor = lambda.Compile();
                        }

                        s_ctorDict.Add(className, ctor);
                    }
                }
            }

            return ctor?.Invoke(cfg);
        }

        /// <summary>
        /// Builds the expression-tree form of `foreach`: get the enumerator, loop while `MoveNext`
        /// returns true, assign `Current` to `currentItem`, run `loopBody`, and break otherwise.
        /// `collection` must be assignable to `IEnumerable&lt;T&gt;` of the loop variable's type.
        /// </summary>
        private static Expression ForEach(
            Expression collection,
            ParameterExpression currentItem,
            Expression loopBody)
        {

            Type elemType = currentItem.Type;
            // enumerable: IEnumerable<elemType>
            Type enumerable = typeof(IEnumerable<>).MakeGenericType(elemType);
            // enumerator: IEnumerator<elemType>
            Type enumerator = typeof(IEnumerator<>).MakeGenericType(elemType);
            // var enumeratorVar = collection.GetEnumerator();
            ParameterExpression enumeratorVar = Expression.Variable(enumerator, "enumerator");
            // `GetEnumerator` is taken from the generic interface, so any implementation works and
            // `Current` is typed.
            MethodCallExpression getEnumeratorCall = Expression.Call(collection, enumerable.GetMethod("GetEnumerator"));
            BinaryExpression enumeratorAssign = Expression.Assign(enumeratorVar, getEnumeratorCall);

            // The MoveNext method's actually on IEnumerator, not IEnumerator<T>
            MethodCallExpression moveNextCall = Expression.Call(enumeratorVar, typeof(IEnumerator).GetMethod("MoveNext"));

            // Label that we can use to break out of the loop
            LabelTarget breakLabel = Expression.Label("LoopBreak");

            // Creating the block expression with the two loop parts, plus loop variable and break target
            BlockExpression block = Expression.Block(new[] { enumeratorVar },
                //IEnumerator<elemType> enumeratorVar = collection.GetEnumerator();
                enumeratorAssign,
                // (loop part 1) 
                // if (enumeratorVar.MoveNext() != true) break;
                // (loop part 2) 
                // currentItem = enumeratorVar.Current;
                // loopBody  
                Expression.Loop(
                    Expression.IfThenElse(
                        Expression.Equal(moveNextCall, Expression.Constant(true)),
                        Expression.Block(
                            new[] { currentItem },
                            Expression.Assign(currentItem, Expression.Property(enumeratorVar, "Current")),
                            loopBody
                            ),
                        Expression.Break(breakLabel)),
                breakLabel)
            );

            // `currentItem` is declared in the inner block, so it is scoped per iteration. The
            // enumerator is declared in the outer block.
            return block;
        }

        /// <summary>
        /// Snapshot of the current property values as a new `Configuration`. Items are named by
        /// `ViewName`, and the class name is the runtime type's full name.
        /// </summary>
        public Configuration GetConfigItemProperties(string name, UsageFlags usage = UsageFlags.None)
        {
            var cfg = new Configuration(name);

            cfg.ClassName = GetType().FullName;

            var properties = PropertyData.Values.Where(prop => (prop.Usage & usage) == usage);

            foreach (var propData in properties)
            {
                // unsafeNewItem because PropertyData are already checked when adding the data
                var item = cfg.NewItemUnsafe(
                    propData.ViewName,
                    propData.ItemType,
                    propData.Description,
                    propData.PhysUnit,
                    propData.ItemCheck,
                    propData.Format);
                // Stores the raw property value. Any conversion is left to the item.
                item.Value = propData.GetPropValue(this);
            }

            return cfg;
        }

        /// <summary>
        /// Applies matching items from `cfg` to this object. The class name only has to be
        /// non-empty; it is not compared with this type. Items whose name matches no property are
        /// ignored, because the switch has no default case.
        /// </summary>
        public void SetConfigItemProperties(Configuration cfg)
        {
            string className = cfg?.ClassName;

            if (!string.IsNullOrEmpty(className))
            {
                Action<ConfigItemAdapter, Configuration> setProperties;

                lock (s_setPropsDictLock)
                {
                    // The runtime type is the cache key, so each derived class compiles its own
                    // delegate on its first load.
                    var type = this.GetType();
                    if (!s_setPropsDict.TryGetValue(type, out setProperties))
                    {
                        var instance = Expression.Parameter(typeof(ConfigItemAdapter));
                        var paramConfig = Expression.Parameter(typeof(Configuration));
                        var sequence = new List<Expression>();

                        // A typed local: property access in the tree binds to the derived class's
                        // properties rather than the base type.
                        var gettingObject = Expression.Parameter(type);
                        // Adapter instance to! EditableClass
                        sequence.Add(Expression.Assign(gettingObject, Expression.Convert(instance, type)));

                        // foreach(var item in cfg.Items) {
                        var itemsEnum = Expression.Parameter(typeof(IEnumerable<ConfigItem>));
                        var enumGetter = Expression.Property(paramConfig, "Items");
                        sequence.Add(Expression.Assign(itemsEnum, enumGetter));

                        var loopVar = Expression.Parameter(typeof(ConfigItem));
                        var switchCases = new List<SwitchCase>();
                        foreach (var propData in GetPropertyData(type).Values)
                        {
                            Expression setProperty;

                            // Three assignment strategies. Enums are converted from the item's
                            // string form. A string item whose target type lacks `IConvertible` is
                            // parsed with the type's `Parse(string)`. Everything else is a runtime
                            // cast of `Value` to the property type.
                            if (propData.PropertyType.IsEnum)
                            {
                                setProperty = SetPropertyEnum(gettingObject, loopVar, propData);
                            }
                            else if (propData.ItemType == ConfigItem.CfgItemType.cfgString
                                     && !propData.PropertyType.GetInterfaces().Contains(typeof(IConvertible)))
                            {
                                // string 需要判断是否支持IConvertible, 不满足则通过Parse方法赋值
                                setProperty = SetPropertyNoneConvertible(gettingObject, loopVar, propData);
                            }
                            else
                            {
                                setProperty = SetPropertyConvertible(gettingObject, loopVar, propData);
                            }

                            // command
                            var commandBlock = Expression.Block(typeof(void), setProperty);
                            // case
                            var swinchCase = Expression.SwitchCase(commandBlock,
                                Expression.Constant(propData.ViewName.GetHashCode())
                                );
                            switchCases.Add(swinchCase);
                        }

                        // With no mapped properties, no loop is emitted; the delegate then only
                        // performs the cast of the instance.
                        if (switchCases.Count > 0)
                        {
                            // switch((item.Name.GetHashCode())
                            var SwitchValue = Expression.Call(Expression.Property(loopVar, "Name"), typeof(string).GetMethod(nameof(string.GetHashCode), Type.EmptyTypes));
                            var switchExp = Expression.Switch(SwitchValue, switchCases.ToArray());

                            Expression loopExpr = ForEach(itemsEnum, loopVar, switchExp);

                            sequence.Add(loopExpr);
                        }

                        BlockExpression body = Expression.Block(typeof(void),
                            new[] { gettingObject, itemsEnum },
                            sequence);

                        Expression<Action<ConfigItemAdapter, Configuration>> setPropertiesExp =
                            Expression.Lambda<Action<ConfigItemAdapter, Configuration>>(body,
                                instance, paramConfig);

                        // Logs a readable C# rendering of the generated setter, once per type when
                        // it is compiled.
                        LogInstance.Operation.Debug("ConfigItemAdapter: " + setPropertiesExp.ToReadableString());

                        setProperties = setPropertiesExp.Compile();

                        s_setPropsDict.Add(type, setProperties);
                    }
                }

                // Each type compiles its own setter, so types whose configurations carry the same
                // class name do not share one.
                setProperties?.Invoke(this, cfg);
            }
        }

        /// <summary>
        /// Direct cast from the item's `Value`. It throws at run time if the stored value cannot be
        /// converted to the property type.
        /// </summary>
        private static Expression SetPropertyConvertible(
            ParameterExpression instance,
            ParameterExpression loopVar,
            CfgItemPropertyData propData)
        {
            var getProp = Expression.Property(instance, propData.PropertyName);
            var getValue = Expression.Property(loopVar, "Value");

            var convertToDest = Expression.Convert(getValue, propData.PropertyType);
            return Expression.Assign(getProp, convertToDest);
        }

        private static Expression SetPropertyNoneConvertible(
            ParameterExpression instance,
            ParameterExpression loopVar,
            CfgItemPropertyData propData)
        {
            var getProp = Expression.Property(instance, propData.PropertyName);
            // Looks up a public static `Parse(string)`. If the type has none, `Expression.Call`
            // throws while the setter is being built, so no setter is compiled for that type.
            var parseMethod = propData.PropertyType.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(string) }, null);
            var getValue = Expression.Property(loopVar, "Value");
            var convertToStr = Expression.Convert(getValue, typeof(string));
            return Expression.Assign(getProp, Expression.Call(parseMethod, convertToStr));
        }

        private static Expression SetPropertyEnum(
            ParameterExpression instance,
            ParameterExpression loopVar,
            CfgItemPropertyData propData)
        {
            var getProp = Expression.Property(instance, propData.PropertyName);
            // `GetConverter` is part of the tree, so the converter is fetched each time the setter
            // runs, not once at build time.
            var method = typeof(TypeDescriptor).GetMethod(nameof(TypeDescriptor.GetConverter), BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(Type) }, null);
            var getEnumType = Expression.Constant(propData.PropertyType);
            var converter = Expression.Call(method,getEnumType);
            var getValue = Expression.Property(loopVar, "ValueAsString");
            // `ConvertFromString` returns object, so the result is cast back to the enum type.
            // Example: `"Red"` becomes that member of the enum.
            var result = Expression.Call(converter, typeof(TypeConverter).GetMethod("ConvertFromString", new[] { typeof(string) }), getValue);
            return Expression.Assign(getProp, Expression.Convert(result, propData.PropertyType));
        }

        bool IDictionary<string, double>.ContainsKey(string key)
        {
            return PropertyData.ContainsKey(key);
        }

        /// <summary>
        /// A failed conversion is swallowed. Both a missing key and a failure return false with
        /// `NaN`.
        /// </summary>
        bool IDictionary<string, double>.TryGetValue(string key, out double value)
        {
            try
            {
                if (PropertyData.TryGetValue(key, out var propData))
                {
                    value = ConfigItem.ConvertToDouble(propData.GetPropValue(this), propData.ItemType);
                    return true;
                }

                value = double.NaN;
                return false;
            }
            catch (Exception)
            {
                value = double.NaN;
                return false;
            }
        }

        /// <summary>
        /// Each enumeration reads and converts every property at that moment.
        /// </summary>
        IEnumerator<KeyValuePair<string, double>> IEnumerable<KeyValuePair<string, double>>.GetEnumerator()
        {
            return PropertyData.Values
                .Select(data => new KeyValuePair<string, double>(
                    data.PropertyName,
                    ConfigItem.ConvertToDouble(data.GetPropValue(this), data.ItemType)))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, double>>)this).GetEnumerator();
        }

        void IDictionary<string, double>.Add(string key, double value)
        {
            throw new InvalidOperationException("Adding properties is not supported.");
        }

        bool IDictionary<string, double>.Remove(string key)
        {
            throw new InvalidOperationException("Removing properties is not supported.");
        }

        void ICollection<KeyValuePair<string, double>>.Add(KeyValuePair<string, double> item)
        {
            throw new InvalidOperationException("Adding properties is not supported.");
        }

        void ICollection<KeyValuePair<string, double>>.Clear()
        {
            throw new InvalidOperationException("Removing properties is not supported.");
        }

        bool ICollection<KeyValuePair<string, double>>.Contains(KeyValuePair<string, double> item)
        {
            return PropertyData.Values
                .Select(data => new KeyValuePair<string, double>(
                    data.PropertyName,
                    ConfigItem.ConvertToDouble(data.GetPropValue(this), data.ItemType)
                    ))
                .Contains(item);
        }

        /// <summary>
        /// Copies a converted snapshot. `Array.CopyTo` throws if `array` lacks room from
        /// `arrayIndex` onward.
        /// </summary>
        void ICollection<KeyValuePair<string, double>>.CopyTo(KeyValuePair<string, double>[] array, int arrayIndex)
        {
            PropertyData.Values
                .Select(data => new KeyValuePair<string, double>(
                        data.PropertyName,
                        ConfigItem.ConvertToDouble(data.GetPropValue(this), data.ItemType)
                    ))
                .ToArray().CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<string, double>>.Remove(KeyValuePair<string, double> item)
        {
            // Like `Add` and `Clear`, this always throws; the key set is fixed by the class's
            // properties.
            throw new InvalidOperationException("Removing properties is not supported.");
        }

        #endregion IDictionary implementation

        #region IConfigurableObject interface

        /// <summary>
        /// Throws for any type not visible outside its assembly, including types nested in
        /// non-public types.
        /// </summary>
        public string ConfigurationClass
        {
            get
            {
                var type = this.GetType();

                if (!type.IsVisible)
                {
                    throw new MelronoException("To avoid serializing problems, class must be public if using AxProtect!");
                }

                return type.FullName;
            }
        }

        public virtual string ConfigurationName => this.GetType().Name;

        /// <summary>
        /// Without the attribute, the result holds only the items, the given name and the full type
        /// name. With it, the attribute's `Name` and `Class` (or the defaults) replace `name` and
        /// the class name. `Description` and `Version` are taken from the attribute, and the
        /// attributed children are appended.
        /// </summary>
        public virtual Configuration GetConfiguration(string name)
        {
            var cfg = this.GetConfigItemProperties(name);

            var configAttribute = s_configAttribCache.Get(this.GetType());

            if (configAttribute != null)
            {
                cfg.Name = !string.IsNullOrEmpty(configAttribute.Name) ? configAttribute.Name : this.ConfigurationName;
                cfg.ClassName = !string.IsNullOrEmpty(configAttribute.Class) ? configAttribute.Class : this.ConfigurationClass;
                cfg.Description = configAttribute.Description;
                cfg.Version = configAttribute.LatestVersion;

                if (typeof(ConfigItemAdapter).IsAssignableFrom(this.GetType()))
                {
                    var props = this.GetType().GetProperties();

                    foreach (var prop in props)
                    {
                        var val = prop.GetValue(this);

                        // Only children whose runtime type has the attribute are written. A null
                        // list property writes none.
                        if (val is IConfigurableObject obj)
                        {
                            if (s_configAttribCache.IsDefined(obj.GetType()))
                            {
                                // Each child serializes itself through its own
                                // `GetConfiguration()`, so the recursion goes as deep as the
                                // object graph.
                                cfg.AddSubConfiguration(obj.GetConfiguration());
                            }
                        }
                        else if (val != null && EnumerableHelper.IsEnumerableOfInterface<IConfigurableObject>(prop.PropertyType))
                        {
                            foreach (IConfigurableObject objItem in (IEnumerable)val)
                            {
                                if (s_configAttribCache.IsDefined(objItem.GetType()))
                                {
                                    cfg.AddSubConfiguration(objItem.GetConfiguration());
                                }
                            }
                        }
                    }
                }
            }

            return cfg;
        }

        public Configuration GetConfiguration()
        {
            return this.GetConfiguration(this.ConfigurationName);
        }

        #endregion IConfigurableObject interface
    }
}
