// Stand-in glue for EF6 on SQLite (in place of SQL Server): the EF6 provider's manifest, which fails on
// System.Data.SQLite 2.0.4, and the migration SQL generator that no registry serves, for this site's operations.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace System.Data.SQLite.EF6.Migrations
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", new SQLiteServices());
            SetMigrationSqlGenerator("System.Data.SQLite", () => new SQLiteMigrationSqlGenerator());
        }
    }

    internal class SQLiteServices : DbProviderServices
    {
        internal static readonly DbProviderServices Inner = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));
        internal static readonly Lazy<DbProviderManifest> Manifest = new Lazy<DbProviderManifest>(() =>
        {
            var type = Inner.GetType().Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            var manifest = FormatterServices.GetUninitializedObject(type);
            typeof(DbXmlEnabledProviderManifest).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0]
                .Invoke(manifest, new[] { type.GetMethod("GetProviderManifest", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null) });
            return (DbProviderManifest)manifest;
        });

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) =>
            Inner.CreateCommandDefinition(providerManifest, commandTree);

        protected override string GetDbProviderManifestToken(DbConnection connection) => "ISO8601";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Manifest.Value;
    }

    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        /// <summary>
        /// Handles only four operation types. For any other type, the dynamic call finds no
        /// overload and throws, unlike EF's SQL Server generator, which covers every operation.
        /// </summary>
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken) =>
            migrationOperations.Select(o => new MigrationStatement { Sql = Generate((dynamic)o) });

        private static string Generate(CreateTableOperation op) =>
            "CREATE TABLE [" + Name(op.Name) + "] (" + string.Join(", ", op.Columns.Select(Column))
            + ", PRIMARY KEY ([" + string.Join("], [", op.PrimaryKey.Columns) + "]))";

        private static string Generate(AddColumnOperation op) => "ALTER TABLE [" + Name(op.Table) + "] ADD COLUMN " + Column(op.Column);

        private static string Generate(DropColumnOperation op) => "ALTER TABLE [" + Name(op.Table) + "] DROP COLUMN [" + op.Name + "]";

        // EF runs migration statements as plain text, so the history row's values are written in as literals.
        private static string Generate(HistoryOperation op)
        {
            var command = SQLiteServices.Inner.CreateCommandDefinition(SQLiteServices.Manifest.Value, op.CommandTrees.Single()).CreateCommand();
            var sql = command.CommandText;
            foreach (var p in command.Parameters.Cast<DbParameter>().Reverse())
            {
                var bytes = p.Value as byte[];
                sql = sql.Replace(p.ParameterName, bytes != null ? "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'" : "'" + p.Value.ToString().Replace("'", "''") + "'");
            }
            return sql;
        }

        private static string Name(string name) => name.Replace("dbo.", "");

        private static string Column(ColumnModel column) =>
            "[" + column.Name + "] " + SQLiteServices.Manifest.Value.GetStoreType(column.TypeUsage).EdmType.Name + (column.IsNullable == false ? " NOT NULL" : "");
    }
}
