/*
 * Caches one organization of the user by its OrganizationID, with its name and private flag. The
 * optional join date is stored as NULL when absent.
 */
using System;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserOrganizationDb")]
    public class UserOrganizationDb
    {
        [PrimaryKey]
        public int OrganizationID { get; set; }

        public bool IsPrivateOrgarnization { get; set; }

        public string OrganizationName { get; set; }

        public DateTime? JoinedOn { get; set; }
    }
}
