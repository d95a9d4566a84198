/*
 * Stands in for an object of type T, both before and after the real target exists. The constructor
 * reflects T's public properties, methods and events into dictionaries; property values are cached
 * and event handlers recorded while there is no target. Assigning Target unhooks the previous
 * target, pushes cached writable values into the new one, pulls read-only values from it,
 * reattaches recorded handlers and listens to its PropertyChanged so the cache follows it. Wrapper
 * members call the get, set, event and call methods with their own name through CallerMemberName,
 * and every cache change is raised as this object's PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace Helper
{
    public class DelayedDynamicObject<T> : DynamicObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Cache entry for one property: its reflection descriptor and the last value set here or
        /// read from the target.
        /// </summary>
        private class PropertyState
        {
            public PropertyInfo Descriptor;
            public object Value;
        }
        private Dictionary<string, PropertyState> m_propertyDict;

        private Dictionary<string, MethodInfo> m_methodDict;

        /// <summary>
        /// Handlers added through AddEvent for one event, kept so they can be moved to each new
        /// target.
        /// </summary>
        private class EventState
        {
            public EventInfo Descriptor;
            public List<Delegate> Delegates;
        }
        private Dictionary<string, EventState> m_eventDict;

        private T m_target;
        private string m_targetTypeName;

        public event PropertyChangedEventHandler PropertyChanged;

        public DelayedDynamicObject()
        {
            m_propertyDict = new Dictionary<string, PropertyState>();
            m_methodDict = new Dictionary<string, MethodInfo>();
            m_eventDict = new Dictionary<string, EventState>();
            m_targetTypeName = typeof(T).FullName;
            bool isInterface = typeof(T).IsInterface;

            // Analyze properties
            PropertyInfo[] pis = isInterface ? typeof(T).GetProperties() : typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // For an interface T, only members declared on T itself are found, not those of
            // interfaces it extends. Value-type properties start at their default, such as 0 for
            // int, so the first push to a target writes that default unless a value was set here.
            foreach(PropertyInfo pi in pis)
            {
                if (pi.PropertyType.IsValueType)
                    m_propertyDict.Add(pi.Name, new PropertyState { Descriptor = pi, Value = Activator.CreateInstance(pi.PropertyType) });
                else
                    m_propertyDict.Add(pi.Name, new PropertyState { Descriptor = pi, Value = null });
            }

            // Analyze methods
            MethodInfo[] mis = isInterface ? typeof(T).GetMethods() : typeof(T).GetMethods(BindingFlags.Public | BindingFlags.Instance);
            // Besides the overload rule below, the map also holds accessor methods named with get_
            // and set_ and, for a class T, the public methods it inherits, such as ToString.
            foreach (MethodInfo mi in mis)
            {
                // An overloaded method is kept under its name with its first overload only.
                if (!m_methodDict.ContainsKey(mi.Name))
                    m_methodDict.Add(mi.Name, mi);
            }

            // Analyze events
            EventInfo[] evis = isInterface ? typeof(T).GetEvents() : typeof(T).GetEvents(BindingFlags.Public | BindingFlags.Instance);
            foreach(EventInfo evi in evis)
            {
                m_eventDict.Add(evi.Name, new EventState { Descriptor = evi, Delegates = new List<Delegate>() });
            }
        }

        public T Target
        {
            get
            {
                return m_target;
            }
            set
            {
                // Assigning an equal target, by object.Equals, does nothing; assigning null only
                // unhooks the old target and keeps the cached values.
                if (!object.Equals(m_target, value))
                {
                    // Unregister
                    if (m_target != null)
                    {
                        INotifyPropertyChanged oldNPC = m_target as INotifyPropertyChanged;
                        if (oldNPC != null)
                        {
                            oldNPC.PropertyChanged -= Notifyable_PropertyChanged;
                        }

                        // Recorded handlers are removed from the old target but stay in the lists
                        // for the next one.
                        foreach (KeyValuePair<string, EventState> es in m_eventDict)
                        {
                            EventState es_ = es.Value;
                            foreach (Delegate del in es_.Delegates)
                            {
                                es_.Descriptor.RemoveEventHandler(m_target, del);
                            }
                        }
                    }

                    // Update Target
                    m_target = value;

                    // Register and apply properties
                    if (m_target != null)
                    {
                        // Writable properties push the cached value into the target, so a value
                        // set here wins over the target's own. Read-only ones pull the target's
                        // value instead and raise PropertyChanged when it differs from the cache.
                        foreach(KeyValuePair<string, PropertyState> ps in m_propertyDict)
                        {
                            PropertyState ps_ = ps.Value;
                            if (ps_.Descriptor.CanWrite)
                                ps_.Descriptor.SetValue(m_target, ps_.Value);
                            else if (ps_.Descriptor.CanRead)
                            {
                                object shadow = ps_.Descriptor.GetValue(m_target);
                                if (!object.Equals(ps_.Value, shadow))
                                {
                                    ps_.Value = shadow;
                                    OnPropertyChanged(ps.Key);
                                }
                            }
                        }

                        foreach (KeyValuePair<string, EventState> es in m_eventDict)
                        {
                            EventState es_ = es.Value;
                            foreach (Delegate del in es_.Delegates)
                            {
                                es_.Descriptor.AddEventHandler(m_target, del);
                            }
                        }

                        // Subscribed only after the pushes above, so change notifications caused
                        // by those pushes are not handled here.
                        INotifyPropertyChanged newNPC = m_target as INotifyPropertyChanged;
                        if (newNPC != null)
                        {
                            newNPC.PropertyChanged += Notifyable_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the target's notifications: it rereads the named property from sender and raises
        /// this object's PropertyChanged only when the cached value actually changed.
        /// </summary>
        private void Notifyable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty name means that all properties changed.
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                // A catch-all notice is turned into one check per known property.
                foreach (string name in m_propertyDict.Keys)
                    Notifyable_PropertyChanged(sender, new PropertyChangedEventArgs(name));
                return;
            }

            PropertyState ps;
            if (m_propertyDict.TryGetValue(e.PropertyName, out ps))
            {
                if (ps.Descriptor.CanRead)
                {
                    object shadow = ps.Descriptor.GetValue(sender);
                    if (!object.Equals(ps.Value, shadow))
                    {
                        ps.Value = shadow;
                        OnPropertyChanged(e.PropertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached value, not a fresh read from the target, so a change the target makes
        /// without raising PropertyChanged is not seen. Unknown or write-only names throw
        /// InvalidOperationException.
        /// </summary>
        public object GetPropertyValue([CallerMemberName] string propertyName = null)
        {
            PropertyState ps;
            if (m_propertyDict.TryGetValue(propertyName, out ps))
            {
                if (ps.Descriptor.CanRead)
                    return ps.Value;
                else
                    throw new InvalidOperationException("Cannot read from property " + propertyName + " of " + m_targetTypeName);
            }
            else
            {
                throw new InvalidOperationException("Property " + propertyName + " is not available in " + m_targetTypeName);
            }
        }

        public void SetPropertyValue(object value, [CallerMemberName] string propertyName = null)
        {
            PropertyState ps;
            if (m_propertyDict.TryGetValue(propertyName, out ps))
            {
                if (ps.Descriptor.CanWrite)
                {
                    // An equal value is ignored: no write and no event. The cache is updated
                    // before the target is written, so if the target echoes the change through
                    // PropertyChanged and reads back the same value, the handler finds it equal
                    // and raises nothing extra.
                    if (!object.Equals(ps.Value, value))
                    {
                        ps.Value = value;
                        if (m_target != null)
                            ps.Descriptor.SetValue(m_target, value);
                        OnPropertyChanged(propertyName);
                    }
                }
                else
                    throw new InvalidOperationException("Cannot write to property " + propertyName + " of " + m_targetTypeName);
            }
            else
                throw new InvalidOperationException("Property " + propertyName + " is not available in " + m_targetTypeName);
        }

        /// <summary>
        /// Only EventHandler-typed handlers are accepted. The handler is recorded even with no
        /// target so that Target can attach it later, and adding the same handler twice records it
        /// twice.
        /// </summary>
        public void AddEvent(EventHandler handler, [CallerMemberName] string eventName = null)
        {
            EventState es;
            if (m_eventDict.TryGetValue(eventName, out es))
            {
                es.Delegates.Add(handler);
                if (m_target != null)
                    es.Descriptor.AddEventHandler(m_target, handler);
            }
            else
            {
                throw new InvalidOperationException("Event " + eventName + " is not available in " + m_targetTypeName);
            }
        }

        public void RemoveEvent(EventHandler handler, [CallerMemberName] string eventName = null)
        {
            EventState es;
            if (m_eventDict.TryGetValue(eventName, out es))
            {
                // Removes one recorded copy; a handler that was never added throws
                // InvalidOperationException.
                if (es.Delegates.Remove(handler))
                {
                    if (m_target != null)
                        es.Descriptor.RemoveEventHandler(m_target, handler);
                }
                else
                {
                    throw new InvalidOperationException("Event " + eventName + " is not registered.");
                }
            }
            else
            {
                throw new InvalidOperationException("Event " + eventName + " is not available in " + m_targetTypeName);
            }
        }

        public void CallMethod(object[] param = null, [CallerMemberName] string methodName = null)
        {
            // With no target the call is skipped entirely, even for an unknown method name.
            // Otherwise the first overload recorded under the name is invoked and any return value
            // is discarded.
            if (m_target != null)
            {
                MethodInfo mi;
                if (m_methodDict.TryGetValue(methodName, out mi))
                {
                    mi.Invoke(m_target, param);
                }
                else
                {
                    throw new InvalidOperationException("Method " + methodName + " is not available in " + m_targetTypeName);
                }
            }
        }

        public VT CallMethod<VT>(object[] param = null, [CallerMemberName] string methodName = null)
        {
            MethodInfo mi;
            if (m_methodDict.TryGetValue(methodName, out mi))
            {
                // Check the return value
                if (mi.ReturnType == typeof(VT))
                {
                    if (m_target != null)
                    {
                        return (VT)mi.Invoke(m_target, param);
                    }
                    else
                    {
                        return default(VT);
                    }
                }
                else
                {
                    throw new InvalidOperationException(typeof(VT).FullName + " does not match return type " + mi.ReturnType.FullName + " of " + methodName);
                }
            }
            else
            {
                throw new InvalidOperationException("Method " + methodName + " is not available in " + m_targetTypeName);
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            PropertyState ps;
            // For C# dynamic member access binder.ReturnType is object, so any readable known
            // property qualifies; the value returned is the cached one.
            if (m_propertyDict.TryGetValue(binder.Name, out ps) && ps.Descriptor.CanRead
                && (binder.ReturnType == ps.Descriptor.PropertyType || binder.ReturnType.IsAssignableFrom(ps.Descriptor.PropertyType)))
            {
                result = ps.Value;
                return true;
            }

            // On failure the default of the requested type is handed back, and returning false
            // makes the runtime binder raise its own error.
            if (binder.ReturnType.IsValueType)
                result = Activator.CreateInstance(binder.ReturnType);
            else
                result = null;
            return false;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            return base.TryConvert(binder, out result);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Always sent with this wrapper as sender, not the target.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
