// Stand-in for the SQLiteNetExtensions package (not served by the package registry): the extension
// methods on sqlite-net's SQLiteConnection that the local database calls. They write, read and
// delete the rows related through the attributes in Attributes.cs, using sqlite-net for each row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class RelationshipExtensions
    {
        #region Write

        /// <summary>
        /// Inserts the element; with <paramref name="recursive" /> its related rows too, each
        /// given the element's key as its foreign key.
        /// </summary>
        public static void InsertWithChildren(this SQLiteConnection connection, object element, bool recursive = false)
        {
            Write(connection, element, false, recursive);
        }

        public static void InsertAllWithChildren(this SQLiteConnection connection, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
            {
                Write(connection, element, false, recursive);
            }
        }

        /// <summary>
        /// Inserts or replaces the element; with <paramref name="recursive" /> its related rows too,
        /// and the rows related before that are no longer among them are deleted.
        /// </summary>
        public static void InsertOrReplaceWithChildren(this SQLiteConnection connection, object element, bool recursive = false)
        {
            Write(connection, element, true, recursive);
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection connection, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
            {
                Write(connection, element, true, recursive);
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Reads the rows that match the filter (all rows without one), each with its related rows.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection connection, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var query = connection.Table<T>();
            var elements = (filter == null ? query : query.Where(filter)).ToList();
            elements.ForEach(element => connection.GetChildren(element, recursive));
            return elements;
        }

        /// <summary>
        /// Reads the row with the given primary key, with its related rows; null if there is none.
        /// </summary>
        public static T FindWithChildren<T>(this SQLiteConnection connection, object primaryKey, bool recursive = false)
            where T : new()
        {
            var element = connection.Find<T>(primaryKey);
            if (element != null)
            {
                connection.GetChildren(element, recursive);
            }

            return element;
        }

        /// <summary>
        /// Fills the relationship properties of the element from the database; with
        /// <paramref name="recursive" /> those of the related rows as well.
        /// </summary>
        public static void GetChildren<T>(this SQLiteConnection connection, T element, bool recursive = false)
        {
            var key = connection.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                var children = ReadChildren(connection, relationship, key);
                if (recursive && relationship.Cascades)
                {
                    children.ForEach(child => connection.GetChildren(child, true));
                }

                relationship.Set(element, children);
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the element; with <paramref name="recursive" /> first the rows related to it in
        /// the database, and theirs.
        /// </summary>
        public static void Delete(this SQLiteConnection connection, object element, bool recursive)
        {
            if (recursive)
            {
                var key = connection.GetMapping(element.GetType()).PK.GetValue(element);
                foreach (var relationship in Relationship.Of(element.GetType()).Where(r => r.Cascades))
                {
                    ReadChildren(connection, relationship, key).ForEach(child => connection.Delete(child, true));
                }
            }

            connection.Delete(element);
        }

        #endregion

        #region Private methods

        private static void Write(SQLiteConnection connection, object element, bool replace, bool recursive)
        {
            var primaryKey = connection.GetMapping(element.GetType()).PK;

            // A new row of an auto-increment table is inserted, so that SQLite gives it its key.
            if (replace && !(primaryKey.IsAutoInc && IsDefault(primaryKey.GetValue(element))))
            {
                connection.InsertOrReplace(element);
            }
            else
            {
                connection.Insert(element);
            }

            if (!recursive)
            {
                return;
            }

            var key = primaryKey.GetValue(element);
            foreach (var relationship in Relationship.Of(element.GetType()).Where(r => r.Cascades))
            {
                var children = relationship.Get(element);
                if (replace)
                {
                    var childKey = connection.GetMapping(relationship.ChildType).PK;
                    var keptKeys = children.Select(childKey.GetValue).ToList();
                    ReadChildren(connection, relationship, key)
                        .Where(old => !keptKeys.Contains(childKey.GetValue(old)))
                        .ToList()
                        .ForEach(old => connection.Delete(old, true));
                }

                foreach (var child in children)
                {
                    relationship.ForeignKey.SetValue(child, key);
                    Write(connection, child, replace, true);
                }
            }
        }

        private static List<object> ReadChildren(SQLiteConnection connection, Relationship relationship, object key)
        {
            var map = connection.GetMapping(relationship.ChildType);
            var column = map.FindColumnWithPropertyName(relationship.ForeignKey.Name).Name;
            return connection.Query(map, $"select * from \"{map.TableName}\" where \"{column}\" = ?", key);
        }

        private static bool IsDefault(object value)
        {
            return value == null || value.Equals(Activator.CreateInstance(value.GetType()));
        }

        #endregion

        /// <summary>
        /// A property with a relationship attribute, and the foreign key in the related type that
        /// points back at the type that holds the property.
        /// </summary>
        private class Relationship
        {
            private PropertyInfo _property;
            private bool _isList;

            public Type ChildType { get; private set; }

            public PropertyInfo ForeignKey { get; private set; }

            public bool Cascades { get; private set; }

            public static IEnumerable<Relationship> Of(Type type)
            {
                foreach (var property in type.GetProperties())
                {
                    var attribute = property.GetCustomAttribute<RelationshipAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }

                    var isList = attribute is OneToManyAttribute;
                    var childType = isList ? property.PropertyType.GetGenericArguments()[0] : property.PropertyType;
                    yield return new Relationship
                    {
                        _property = property,
                        _isList = isList,
                        ChildType = childType,
                        ForeignKey = childType.GetProperties()
                            .First(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == type),
                        Cascades = attribute.CascadeOperations == CascadeOperation.All
                    };
                }
            }

            public List<object> Get(object element)
            {
                var value = _property.GetValue(element);
                if (value == null)
                {
                    return new List<object>();
                }

                return _isList ? ((IEnumerable)value).Cast<object>().ToList() : new List<object> { value };
            }

            public void Set(object element, List<object> children)
            {
                if (!_isList)
                {
                    _property.SetValue(element, children.FirstOrDefault());
                    return;
                }

                var list = (IList)Activator.CreateInstance(_property.PropertyType);
                children.ForEach(child => list.Add(child));
                _property.SetValue(element, list);
            }
        }
    }
}
