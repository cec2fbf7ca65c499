/*
 * Records one change to an entity, with value equality over all five fields.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class ChangeLog
    {
        public int? Id { get; set; }
        public ChangeMethod Method { get; set; }
        public EntityType Type { get; set; }
        public string EntityId { get; set; }
        public Object Parameter { get; set; }

        public override bool Equals(object obj)
        {
            var item = obj as ChangeLog;

            if (item == null)
            {
                return false;
            }

            // Parameter is compared with its own Equals, so distinct objects that do not override
            // it are unequal even with the same content.
            return this.Id == item.Id && this.Method == item.Method && this.Type == item.Type && this.EntityId == item.EntityId && EqualityComparer<Object>.Default.Equals(this.Parameter, item.Parameter);
        }
        public override int GetHashCode()
        {
            // Hashes the same five fields that Equals compares, so equal logs give equal hashes; a
            // null Id or Parameter adds 0. Every field is settable, so changing one after
            // insertion into a hash set changes the hash.
            var hashCode = -1738802917;
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            hashCode = hashCode * -1521134295 + Method.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(EntityId);
            hashCode = hashCode * -1521134295 + EqualityComparer<Object>.Default.GetHashCode(Parameter);
            return hashCode;
        }
    }
}
