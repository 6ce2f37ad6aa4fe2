using System;
using System.Collections.Generic;
using System.Web;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Keeps the persisted objects that a request reads from web storage, one per key, and
    /// writes them back when the request ends.
    /// </summary>
    public class WebStorageModule : IHttpModule
    {
        private const string ItemsKey = "WebStorageModule.PersistedObjects";

        public void Init(HttpApplication context)
        {
            context.EndRequest += delegate(object sender, EventArgs e) { PersistAll(((HttpApplication)sender).Context); };
        }

        public void Dispose()
        {
        }

        public static IPersistedObject<DataType> GetOrAddPersistedObject<DataType>(HttpContext context, string key, Func<string, IPersistedObject<DataType>> create)
        {
            Dictionary<string, object> objects = GetObjects(context);
            if (objects == null)
            {
                return Loaded(create(key));
            }
            lock (objects)
            {
                object existing;
                if (objects.TryGetValue(key, out existing) && existing is IPersistedObject<DataType>)
                {
                    return (IPersistedObject<DataType>)existing;
                }
                IPersistedObject<DataType> created = Loaded(create(key));
                objects[key] = created;
                return created;
            }
        }

        public static void AddPersistedObject<DataType>(HttpContext context, string key, IPersistedObject<DataType> value)
        {
            Dictionary<string, object> objects = GetObjects(context);
            if (objects == null)
            {
                Persist(value);
                return;
            }
            lock (objects)
            {
                objects[key] = value;
            }
        }

        private static IPersistedObject<DataType> Loaded<DataType>(IPersistedObject<DataType> obj)
        {
            IPersistable persistable = obj as IPersistable;
            if (persistable != null)
            {
                persistable.Load();
            }
            return obj;
        }

        private static void Persist(object obj)
        {
            IPersistable persistable = obj as IPersistable;
            if (persistable != null)
            {
                persistable.Persist();
            }
        }

        private static Dictionary<string, object> GetObjects(HttpContext context)
        {
            if (context == null)
            {
                return null;
            }
            Dictionary<string, object> objects = context.Items[ItemsKey] as Dictionary<string, object>;
            if (objects == null)
            {
                objects = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
                context.Items[ItemsKey] = objects;
            }
            return objects;
        }

        private static void PersistAll(HttpContext context)
        {
            Dictionary<string, object> objects = context == null ? null : context.Items[ItemsKey] as Dictionary<string, object>;
            if (objects == null)
            {
                return;
            }
            lock (objects)
            {
                foreach (object obj in objects.Values)
                {
                    try
                    {
                        Persist(obj);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogImportantException(ex);
                    }
                }
                objects.Clear();
            }
        }
    }
}
