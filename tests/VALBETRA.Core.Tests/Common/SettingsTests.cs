/*
 * Runs SettingsBaseService against a real SQLite file in the temp folder. TempDatabase returns
 * that one file path for any database name. The test sets a value before the table exists, creates
 * the schema, migrates, and reads the value through a new service instance. Dispose releases
 * pooled connections before deleting the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Logging.Abstractions;
using VALBETRA.Core.Settings.Implementations;
using VALBETRA.Core.Units.Database.PlatformInterfaces;
using VALBETRA.Core.Units.Database.Services;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    public class SettingsTests : IDisposable
    {
        private class TempDatabase : IDatabaseConnectionService
        {
            /// <summary>
            /// A new Guid gives each test instance its own file, so tests never share a database.
            /// </summary>
            public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"settings-{Guid.NewGuid():N}.db");

            public string GetConnection(string databaseName) => Path;
        }

        private readonly TempDatabase _file = new TempDatabase();
        private readonly DataContextService _database;

        public SettingsTests()
        {
            _database = new DataContextService(_file);
        }

        private SettingsBaseService NewSettings() =>
            new SettingsBaseService(_database, NullLogger<SettingsBaseService>.Instance);

        [Fact]
        public void A_setting_outlives_the_app_through_the_database_even_when_set_before_the_table_existed()
        {
            var early = NewSettings();
            // The table does not exist yet at this point. This is the case that
            // MigrateSettingsToDatabase has to carry over.
            early.Set(new List<string> { "a", "b" }, "Early");

            using (var context = _database.CreateContext())
            {
                context.Database.EnsureCreated();
            }

            // Migration runs only after EnsureCreated has created the schema.
            early.MigrateSettingsToDatabase();

            // A new instance has none of early's in-memory state, so the value can only come from
            // the database.
            var later = NewSettings();
            Assert.Equal(new[] { "a", "b" }, later.Get<List<string>>(key: "Early"));
            // A missing key returns the default passed in.
            Assert.Equal(7, later.Get(7, "Missing"));
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the file open, so the pools are cleared before
            // File.Delete.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(_file.Path);
        }
    }
}
