/*
 * Writes user rows to the local database. A one-slot semaphore makes Delete and InsertOrUpdate
 * calls on the same instance run one at a time, and each call opens and disposes its own context.
 * InsertOrUpdate loads the stored rows whose ids match the input and updates each one unless the
 * stored copy is newer. It then drops those ids from the input list, inserts the rest, and returns
 * the stored rows plus the inserted ones.
 */
using System.Linq;
using Extend;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Users.Services.Implementations
{
    public class UsersEntitySyncService : Abstractions.IUsersEntitySyncService
    {
        private readonly Database.Interfaces.IDataContextService _context;
        /// <summary>
        /// The initial count of 1 admits one caller at a time. Each method releases it in finally,
        /// so an exception does not leave it held.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _blocker = new(1);

        public UsersEntitySyncService(Database.Interfaces.IDataContextService context)
        {
            _context = context;
        }

        /// <summary>
        /// A null or empty list returns before any context is created; the finally block still
        /// releases the semaphore.
        /// </summary>
        public async System.Threading.Tasks.Task Delete(System.Collections.Generic.List<string> userIds)
        {
            await _blocker.WaitAsync();
            try
            {
                //Если коллекция пуста - завершаем
                if (userIds == null || !userIds.Any())
                {
                    return;
                }
                using Database.Context.DatabaseContext? context = _context.CreateContext();
                // Rows are removed only when SaveChangesAsync runs; ids with no stored row are
                // silently skipped.
                IQueryable<Entities.UserEntity> entities = context.Users.Where(x => userIds.Contains(x.Id));
                context.Users.RemoveRange(entities);
                await context.SaveChangesAsync().ConfigureAwait(false);
            }
            finally
            {
                _blocker.Release();
            }
        }

        /// <summary>
        /// The withoutUpdateTime flag is forwarded to Update for every matched row.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<Entities.UserEntity>> InsertOrUpdate(
                    System.Collections.Generic.List<Entities.UserEntity> userEntities,
                    bool withoutUpdateTime = false)
        {
            await _blocker.WaitAsync();
            try
            {
                //Если коллекция пуста - завершаем
                if (userEntities == null || !userEntities.Any())
                {
                    return new System.Collections.Generic.List<Entities.UserEntity>();
                }
                using Database.Context.DatabaseContext? context = _context.CreateContext();
                // The ids are materialized into a list so the Contains inside the query works on a
                // local collection.
                var ids = userEntities.Select(x => x.Id).ToList();
                IQueryable<Entities.UserEntity> entities = context.Users.Where(x => ids.Contains(x.Id));
                // The entities query is re-run on each use, and the rows it loads are tracked by
                // the context, so edits in the loop are saved by SaveChangesAsync. The caller's
                // list is changed in place and afterwards holds only the newly inserted rows.
                // Example: input A (time 5) and B (time 3) with stored A (time 7): A stays at 7, B
                // is inserted, and the result is [stored A, B].
                if (entities.Any())
                {
                    //Обновляем все существующие в базе
                    foreach (Entities.UserEntity? entity in entities)
                    {
                        // If the input holds duplicate ids, only the first matching entry is used.
                        Update(entity, userEntities.FirstOrDefault(x => x.Id == entity.Id), withoutUpdateTime);
                    }
                    //Удаляем обновленные из основного списка
                    userEntities.RemoveAll(x => entities.Any(y => y.Id == x.Id));
                }
                //Коллекция на добавление
                await context.Users.AddRangeAsync(userEntities).ConfigureAwait(false);

                //Массив обновленный элементов из БД
                System.Collections.Generic.List<Entities.UserEntity>? updatedEntities = await entities.ToListAsync();
                // The query result contains only rows already in the database, since the added
                // rows are not saved yet; the inserted ones are appended here.
                updatedEntities.AddRange(userEntities);
                // Saving after building the list means the returned stored rows already carry the
                // edits made by Update.
                await context.SaveChangesAsync().ConfigureAwait(false);
                return updatedEntities;
            }
            finally
            {
                _blocker.Release();
            }
        }

        /// <summary>
        /// Only a strictly newer stored time blocks the copy. Stored 10 with incoming 10 is
        /// overwritten, while stored 11 with incoming 10 is kept. Id is never changed.
        /// </summary>
        private void Update(Entities.UserEntity entity, Entities.UserEntity value, bool withoutUpdateTime = false)
        {
            //Если новое значение=null
            if (value == null)
            {
                return;
            }
            //Если время обновления старого значения больше нового - пропускаем
            if (entity.UpdateTime > value.UpdateTime)
            {
                return;
            }

            entity.FirstName = value.FirstName;
            entity.LastName = value.LastName;
            entity.PaternalName = value.PaternalName;
            entity.AvatarLink = value.AvatarLink;
            //Обновление внутреннего службы синхронизации
            if (withoutUpdateTime) return;
            // Skipped when withoutUpdateTime is set. The stored time then stays at its old value,
            // so a later copy with the same or a newer time still passes the check above.
            entity.UpdateTime = value.UpdateTime;
        }
    }
}
