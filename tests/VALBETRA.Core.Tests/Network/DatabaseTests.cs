using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Database.PlatformInterfaces;
using VALBETRA.Core.Units.Database.Services;
using VALBETRA.Core.Units.Messenger.Entities;
using Xunit;

namespace VALBETRA.Core.Tests.Network
{
    [Collection(SignInHost.Collection)]
    public class DatabaseTests
    {
        [Fact]
        public async Task The_database_is_created_in_the_platforms_folder_and_a_message_round_trips_until_sign_out()
        {
            // A unique folder, so no database from an earlier run is found.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"valbetra-db-{Guid.NewGuid():N}")).FullName;
            SignInHost.Start();
            // The connection string is a path inside the folder for whatever name is asked for.
            SignInHost.Use(Double<IDatabaseConnectionService>.With(("GetConnection", args => Path.Combine(folder, (string)args[0]))));
            // Replaces the host's data context with one that uses this folder.
            var database = Mvx.IoCProvider.ConstructAndRegisterSingleton<IDataContextService, DataContextService>();
            await using (var context = database.CreateContext())
            {
                // The schema must exist before the first write.
                context.Database.EnsureCreated();
            }

            await using (var context = database.CreateContext())
            {
                context.Messages.Add(new MessageEntity { Id = "m-1", ConversationId = "c-1", Payload = "hello", LikesCount = 2 });
                await context.SaveChangesAsync();
            }

            await using (var context = database.CreateContext())
            {
                var message = context.Messages.Single(x => x.Id == "m-1");
                Assert.Equal(("c-1", "hello", 2), (message.ConversationId, message.Payload, message.LikesCount));
            }

            // The database file takes the name AppSettings.DatabaseName.
            Assert.True(File.Exists(Path.Combine(folder, AppSettings.DatabaseName)));

            // After this, a new context can still query Messages, but the table is empty.
            await database.DestroyDbAsync();

            await using (var context = database.CreateContext())
            {
                Assert.Empty(context.Messages);
            }
        }
    }
}
