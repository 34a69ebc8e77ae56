/*
 * Integration tests that drive the program's startup, schema update and settings application
 * against a live Firebird database, then check the tracking table ASSEMBLY_RESSOURCE_MANFEST with
 * direct queries. Each test's constructor first runs the schema update, then deletes the rows for
 * this assembly and for the Run marker, so every test starts from the same tracking state, and
 * Dispose repeats that delete afterwards. Query is the one path to the database for setup and
 * assertions. Recorded turns its rows into version-and-ordinance strings, and Control and Click
 * reach private form members by reflection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using AssemblyRessourceManifest;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace CalteRex.Tests
{
    /// <summary>
    /// Runs against the Firebird database that run.sh prepares. This assembly (version 1.0.0.5)
    /// carries TestDatabaseManifest.xml, whose every script but one adds a row named Run.
    /// </summary>
    public class CalteRexTests : IDisposable
    {
        const string Library = "AssemblyRessourceManifest";
        const string Run = "CalteRex.Tests run";
        /// <summary>
        /// Name of this test assembly, the key under which its manifest's scripts are recorded.
        /// </summary>
        static readonly string Name = typeof(CalteRexTests).Assembly.GetName().Name;
        /// <summary>
        /// Read from the same App.config entry OCS that DataConnectionOCS uses, so the tests query
        /// the database the program writes to.
        /// </summary>
        static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["OCS"].ConnectionString;

        public CalteRexTests()
        {
            // The schema update runs first so that the tracking table exists before the delete
            // below touches it.
            new ProcedureInitializer().MAjDatabaseSchema();
            // Reusing Dispose clears rows left by an earlier run.
            this.Dispose();
        }

        public void Dispose()
        {
            Query("DELETE FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME IN (@p0, @p1)", Name, Run);
        }

        [Fact]
        public async Task Start_initialisation_records_the_manifest_library_scripts()
        {
            // Removing the library's rows makes its scripts count as not yet applied, so the
            // assertion below sees them recorded afresh.
            Query("DELETE FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Library);
            // No message loop runs here to take the continuations that a form's context would get.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Assert.True(await new MainProgram().InitialzeAsync());
            Assert.Equal(new[] { "1.0.0.0 1", "1.0.0.0 2" }, Recorded(Library));
        }

        [Fact]
        public async Task Start_shows_the_form_with_an_anomaly_when_the_database_is_unreachable()
        {
            var connection = new OCS.DataConnectionOCS();
            // Putting port 1 in place of 3050 in the private connection string makes the database
            // unreachable for this connection.
            typeof(OCS.DataConnectionOCS).GetField("_connectionString", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, ConnectionString.Replace("Port=3050", "Port=1"));
            // The static _con field of Connexion gets the broken connection, and the finally block
            // resets it to null so later tests don't inherit it.
            var shared = typeof(Connexion).GetField("_con", BindingFlags.NonPublic | BindingFlags.Static);
            shared.SetValue(null, connection);
            WindowsFormsSynchronizationContext.AutoInstall = false;
            try
            {
                var program = new MainProgram();
                await program.StartAsync();
                var form = (Form1)typeof(MainProgram).GetField("_mainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(program);
                Assert.True(form.Visible);
                Assert.Equal("Initialisation de la base de donnée a rencontré une annomalie.", Control(form, "RTB_LOG").Text);
            }
            finally
            {
                shared.SetValue(null, null);
            }
        }

        [Fact]
        public void Schema_update_creates_the_tracking_table_and_its_sequence()
        {
            // Pooled connections are closed first so that none still holds the table when it is
            // dropped.
            FbConnection.ClearAllPools();
            // The table and the sequence share one name, and both are dropped so the schema update
            // must create each again.
            Query("DROP TABLE ASSEMBLY_RESSOURCE_MANFEST");
            Query("DROP SEQUENCE ASSEMBLY_RESSOURCE_MANFEST");
            Assert.True(new ProcedureInitializer().MAjDatabaseSchema());
            // RDB$RELATIONS and RDB$GENERATORS are Firebird's system tables for tables and
            // sequences, and Assert.Single shows each object exists exactly once.
            Assert.Single(Query("SELECT 1 FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @p0", "ASSEMBLY_RESSOURCE_MANFEST"));
            Assert.Single(Query("SELECT 1 FROM RDB$GENERATORS WHERE RDB$GENERATOR_NAME = @p0", "ASSEMBLY_RESSOURCE_MANFEST"));
        }

        [Fact]
        public void Apply_settings_records_in_version_order_the_versions_not_newer_than_the_assembly_but_no_failed_script()
        {
            new ProcedureInitializer().ApplyDataBaseSettings();
            Assert.Equal(new[] { "0.0.2.5 1", "0.0.10.0 1", "1.0.0.1 1" }, Recorded(Name));
            // Three Run rows match the three recorded scripts, so the script that was not recorded
            // added none.
            Assert.Equal(3, Query("SELECT ID FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Run).Count);
        }

        [Fact]
        public void Apply_settings_runs_a_recorded_script_once_and_the_manifest_library_first()
        {
            Query("DELETE FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Library);
            new ProcedureInitializer().ApplyDataBaseSettings();
            // A second call would push the Run count above 3 if recorded scripts were run again.
            new ProcedureInitializer().ApplyDataBaseSettings();
            Assert.Equal(3, Query("SELECT ID FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Run).Count);
            // The test relies on IDs rising in recording order: the library's last ID lying below
            // this assembly's first ID means the library was handled first.
            var library = Query("SELECT MAX(ID) FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Library).Single()[0];
            var tests = Query("SELECT MIN(ID) FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0", Name).Single()[0];
            Assert.True((int)library < (int)tests);
        }

        [Fact]
        public void Apply_one_library_settings_records_all_its_versions()
        {
            Assert.True(new ProcedureInitializer().LogDataBaseSettingApplyed(Name));
            Assert.Equal(new[] { "0.0.2.5 1", "0.0.10.0 1", "1.0.0.1 1", "2.0.0.0 1" }, Recorded(Name));
        }

        [Fact]
        public void Reading_the_manifests_returns_true()
        {
            Assert.True(new ProcedureInitializer().ApplyAssemblySettingsDatabase());
        }

        [Fact]
        public void Displayinfo_shows_the_version_the_manifests_their_match_and_hello_world()
        {
            var form = new Form1();
            Click(form, "button1");
            Assert.Equal("1.0.0.0", Control(form, "label2").Text);
            // label4 shows each assembly's name and version, followed by its raw manifest text
            // starting with the XML declaration.
            Assert.Contains("n:" + Library + " - v:1.0.0.0 : <?xml", Control(form, "label4").Text);
            Assert.Contains("CREATE SEQUENCE ASSEMBLY_RESSOURCE_MANFEST", Control(form, "label4").Text);
            Assert.Equal(new[] { "n:" + Library + " - v:1.0.0.0 : 1.0.0.0", "n:" + Name + " - v:1.0.0.5 : 1.0.0.1" }, Control(form, "label3").Text.Split(new[] { "\n\r" }, StringSplitOptions.None).OrderBy(l => l));
            Assert.Equal("HELLO WORLD", Control(form, "label5").Text);
        }

        [Fact]
        public void MatchAssembly_says_none_when_no_version_fits()
        {
            var manifest = XElement.Parse("<DatabaseManifest><Versions><Version Major=\"2\" Minor=\"0\" Build=\"0\" Revision=\"0\" /></Versions></DatabaseManifest>");
            Assert.Equal("n:" + Name + " - v:1.0.0.5 : none", RessourceManifest.MatchAssembly(typeof(CalteRexTests).Assembly, manifest));
        }

        [Fact]
        public void ApplyUpdate_records_again_a_deleted_tracking_row()
        {
            new ProcedureInitializer().ApplyDataBaseSettings();
            var deleted = (int)Query("SELECT ID FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0 AND REVISION = 1", Name).Single()[0];
            Query("DELETE FROM ASSEMBLY_RESSOURCE_MANFEST WHERE ID = @p0", deleted);
            Click(new Form1(), "button2");
            // A higher new ID shows button2 inserted the deleted row again.
            Assert.True((int)Query("SELECT ID FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0 AND REVISION = 1", Name).Single()[0] > deleted);
        }

        static Control Control(Form1 form, string name)
        {
            // Form1 keeps its controls in private instance fields, which are read here by name
            // through reflection.
            return (Control)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Raises the button's Click event, as a click does.
        /// </summary>
        static void Click(Form1 form, string button)
        {
            // OnClick is protected on Control, so reflection is needed; calling it fires the
            // handlers without a message loop or a shown form.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Control(form, button), new object[] { EventArgs.Empty });
        }

        static IEnumerable<string> Recorded(string name)
        {
            return Query("SELECT MAJOR, MINOR, BUILD, REVISION, ORDINANCE FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = @p0 ORDER BY ID", name).Select(r => string.Join(".", r.Take(4)) + " " + r[4]);
        }

        /// <summary>
        /// Runs any statement, with its values as parameters @p0, @p1…, and gives back its rows.
        /// </summary>
        static List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new FbConnection(ConnectionString))
            using (var command = new FbCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Parameters are named @p0, @p1… by position, to match the placeholders in the
                    // SQL text.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                connection.Open();
                // ExecuteReader serves every statement, so DELETE and DROP go through it too and
                // just yield no rows.
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetValues fills the array in column order, with database nulls coming
                        // back as DBNull.
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
