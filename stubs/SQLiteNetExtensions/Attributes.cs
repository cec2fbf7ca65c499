// Stand-in for the SQLiteNetExtensions package (not served by the package registry): the
// relationship attributes that the local database models put on their properties.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// Which operations a relationship passes on to the related rows.
    /// </summary>
    public enum CascadeOperation
    {
        None,
        All
    }

    /// <summary>
    /// A property holding related rows. It derives from <see cref="IgnoreAttribute" /> so that
    /// sqlite-net makes no column of it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// A list of rows whose foreign key points back at the owner of the property.
    /// </summary>
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    /// <summary>
    /// One row whose foreign key points back at the owner of the property.
    /// </summary>
    public class OneToOneAttribute : RelationshipAttribute
    {
    }

    /// <summary>
    /// A column holding the primary key of a row of the given table type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}
