/*
 * Maps the application's tables for Entity Framework 6 over MySQL, using MySqlEFConfiguration as
 * the provider configuration and taking the connection string named "MyContext" from the
 * application configuration. Each entity class is bound explicitly to the table of the same name
 * when the model is built. A SaveChanges overload can resolve an optimistic-concurrency conflict
 * once and retry the save.
 */
using CityServer.DAL.Entity;
using MySql.Data.Entity;
using System.Configuration;
using System.Data.Entity;

namespace CityServer.DAL.Core
{
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class CityContext : DbContext
    {
        /// <summary>
        /// Holds the configured "MyContext" connection string read in the constructor; the setter
        /// is private, so it cannot be changed after construction.
        /// </summary>
        public string connectionstring { get; private set; }
        public CityContext()
            : base(ConfigurationManager.ConnectionStrings["MyContext"].ConnectionString)
        {
            // The string is read again after the base constructor has run. It is written back to
            // the live connection only when the two differ, so the connection always ends up with
            // exactly the configured text.
            connectionstring = ConfigurationManager.ConnectionStrings["MyContext"].ConnectionString;
            if (this.Database.Connection.ConnectionString != connectionstring)
                this.Database.Connection.ConnectionString = connectionstring;
            
        }
        /// <summary>
        /// Saves and, when refreshOnConcurrencyException is true, handles one
        /// DbUpdateConcurrencyException by syncing each conflicting entry before saving again. With
        /// ClientWins (the default) the entry's original values become the current database values,
        /// so the retry writes the client's values over the row. With any other mode the entry is
        /// reloaded, which drops local changes, so the retry leaves that row as it is in the
        /// database.
        /// </summary>
        public int SaveChanges(bool refreshOnConcurrencyException, System.Data.Entity.Core.Objects.RefreshMode refreshMode = System.Data.Entity.Core.Objects.RefreshMode.ClientWins)
        {
            try
            {
                return SaveChanges();
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateConcurrencyException ex)
            {
                // With the flag off this behaves like plain SaveChanges and the conflict
                // propagates unchanged.
                if (!refreshOnConcurrencyException)
                    throw;
                foreach (var entry in ex.Entries)
                {
                    if (refreshMode == System.Data.Entity.Core.Objects.RefreshMode.ClientWins)
                        entry.OriginalValues.SetValues(entry.GetDatabaseValues());
                    else
                        entry.Reload();
                }

                // This second save sits outside the try, so a conflict raised here reaches the
                // caller; there is only one retry.
                return SaveChanges();
            }
        }
        /// <summary>
        /// Entity Framework runs this when it builds the model for the context type. A change here
        /// therefore changes the mapping for every CityContext instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<users>().ToTable("users");
            modelBuilder.Entity<api_sess>().ToTable("api_sess");
            modelBuilder.Entity<clients>().ToTable("clients");
            modelBuilder.Entity<not_confirmed_clients>().ToTable("not_confirmed_clients");
            modelBuilder.Entity<contact_center>().ToTable("contact_center");
            modelBuilder.Entity<crash_works>().ToTable("crash_works");
            modelBuilder.Entity<dir_city>().ToTable("dir_city");
            modelBuilder.Entity<dir_distr>().ToTable("dir_distr");
            modelBuilder.Entity<dir_street>().ToTable("dir_street");
            modelBuilder.Entity<dir_street_type>().ToTable("dir_street_type");
            modelBuilder.Entity<gcc_client_category>().ToTable("gcc_client_category");
            modelBuilder.Entity<gcc_client_status>().ToTable("gcc_client_status");
            modelBuilder.Entity<app_config>().ToTable("app_config");
            modelBuilder.Entity<dir_cc_problem>().ToTable("dir_cc_problem");
            modelBuilder.Entity<dir_cc_cause>().ToTable("dir_cc_cause");
            modelBuilder.Entity<chatroom>().ToTable("chatroom");
            modelBuilder.Entity<chat>().ToTable("chat");
            modelBuilder.Entity<chatline>().ToTable("chatline");
            modelBuilder.Entity<cc_photo>().ToTable("cc_photo");
            modelBuilder.Entity<survey_answer>().ToTable("survey_answer");
            modelBuilder.Entity<survey_field>().ToTable("survey_field");
            modelBuilder.Entity<survey_field_type>().ToTable("survey_field_type");
            modelBuilder.Entity<survey_in_use>().ToTable("survey_in_use");
            modelBuilder.Entity<survey_template>().ToTable("survey_template");
            modelBuilder.Entity<survey_variant>().ToTable("survey_variant");
            modelBuilder.Entity<alert>().ToTable("alert");
            modelBuilder.Entity<alert_type>().ToTable("alert_type");
            modelBuilder.Entity<dir_kp>().ToTable("dir_kp");
            modelBuilder.Entity<dir_cc_from>().ToTable("dir_cc_from");
            modelBuilder.Entity<dir_treat_type>().ToTable("dir_treat_type");
            modelBuilder.Entity<gcc_app_source>().ToTable("gcc_app_source");
            modelBuilder.Entity<gcc_app_type>().ToTable("gcc_app_type");
            modelBuilder.Entity<gcc_app_subject>().ToTable("gcc_app_subject");
            modelBuilder.Entity<gcc_app_token>().ToTable("gcc_app_token");
            modelBuilder.Entity<cc_score_comment>().ToTable("cc_score_comment");
            modelBuilder.Entity<dir_page_about>().ToTable("dir_page_about");
            modelBuilder.Entity<dir_reglament>().ToTable("dir_reglament");
            modelBuilder.Entity<dir_kp_house>().ToTable("dir_kp_house");
            modelBuilder.Entity<cc_comment>().ToTable("cc_comment");
            modelBuilder.Entity<config>().ToTable("config");
            modelBuilder.Entity<dir_cc_object>().ToTable("dir_cc_object");
            modelBuilder.Entity<dir_cc_object_house>().ToTable("dir_cc_object_house");
            modelBuilder.Entity<gcc_area>().ToTable("gcc_area");
            modelBuilder.Entity<information>().ToTable("information");
            modelBuilder.Entity<kp_rating>().ToTable("kp_rating");
            modelBuilder.Entity<guest>().ToTable("guest");
            modelBuilder.Entity<kp_problems>().ToTable("kp_problems");
            // The base call comes after the explicit mappings. The remaining conventions still
            // apply to columns and keys.
            base.OnModelCreating(modelBuilder);
        }
    }
}
