/*
 * Converts API user models into database entities. Only the id, the three name parts, the avatar
 * link and UpdateTime are copied; the other User fields are dropped.
 */
using System.Linq;

namespace VALBETRA.Core.Units.Users.Mappers
{
    public static class UserMapper
    {
        public static Entities.UserEntity ToEntity(this Models.User user)
        {
            if (user == null)
            {
                // A null user maps to null, and ToEntities filters those nulls out.
                return null;
            }
            return new()
            {
                Id = user.Id,
                FirstName = user.FirstName,
                LastName = user.LastName,
                AvatarLink = user.AvatarLink,
                PaternalName = user.PaternalName,
                UpdateTime = user.UpdateTime
            };
        }

        public static System.Collections.Generic.List<Entities.UserEntity> ToEntities(
            this System.Collections.Generic.List<Models.User> users)
        {
            var results = new System.Collections.Generic.List<Entities.UserEntity>();
            // A null or empty input yields a new empty list, never null.
            if (users == null || !users.Any())
            {
                return results;
            }
            results.AddRange(users.Select(x => x.ToEntity()).Where(x => x != null));
            return results;
        }
    }
}
