/*
 * An Entity Framework Core context over a SQLite file whose path is given to the constructor.
 * DataContextService builds a new one on each CreateContext call.
 */
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Common.Entities;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Users.Entities;

namespace VALBETRA.Core.Units.Database.Context
{
    /// <summary>
    /// The app's local SQLite database: users, messages, conversations and settings.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        private readonly string _databasePath;

        public DatabaseContext(string databasePath)
        {
            _databasePath = databasePath;
        }

        public DbSet<UserEntity> Users { get; set; }

        public DbSet<MessageEntity> Messages { get; set; }

        public DbSet<ConversationEntity> Conversations { get; set; }

        public DbSet<SettingsEntity> Settings { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Runs when the context is first used, so every instance opens the file stored by the
            // constructor. The path is placed into the connection string as is, without quoting.
            optionsBuilder.UseSqlite($"Data Source={_databasePath}");
        }
    }
}
