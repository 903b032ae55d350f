/*
 * Local database row for a user, stored in the Users table. UsersEntitySyncService compares
 * UpdateTime so that an incoming copy older than the stored row does not overwrite it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace VALBETRA.Core.Units.Users.Entities
{
    [Table("Users")]
    public class UserEntity : Database.Entities.Entity
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AvatarLink { get; set; }

        public string PaternalName { get; set; }

        //Сделан для внутренней синхронизации БД и сервера
        public long UpdateTime { get; set; }
    }
}
