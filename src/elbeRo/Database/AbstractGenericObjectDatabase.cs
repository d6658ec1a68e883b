/*
 * A list of id assets of one type with lookups by predicate and by id. RuntimeDatabaseManager
 * loads the database of an item type from Resources/Databases/<item type name>Database on first
 * request and keeps it for later ones.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace elbeRo.Database
{
    public abstract class AbstractGenericObjectDatabase<T> : ScriptableObject where T : IdAsset
    {
        [SerializeField]
        private List<T> items = new List<T>();

        public List<T> Items { get { return items; } }

        public List<T> FindAll(Predicate<T> match)
        {
            return items.FindAll(match);
        }

        public IIdAsset FindFirst(Predicate<IIdAsset> match)
        {
            return items.Find(i => match(i));
        }

        public T GetById(int id)
        {
            return items.Find(i => i.Id == id);
        }
    }

    public static class RuntimeDatabaseManager
    {
        private static readonly Dictionary<Type, object> databases = new Dictionary<Type, object>();

        public static bool TryGetDatabase<T>(out AbstractGenericObjectDatabase<T> database) where T : IdAsset
        {
            object found;
            if (!databases.TryGetValue(typeof(T), out found) || found == null)
            {
                found = Resources.Load<AbstractGenericObjectDatabase<T>>("Databases/" + typeof(T).Name + "Database");
                databases[typeof(T)] = found;
            }
            database = found as AbstractGenericObjectDatabase<T>;
            return database != null;
        }
    }
}
