// Stand-in for the audit service's audit database of a repository on PostgreSQL: created on first use with its audit table, the all_events view the reports read, and PostgreSQL forms of the SQL Server functions the report site's SQL uses.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace AuditRemoting
{
    public static class AuditReportDatabase
    {
        private static readonly HashSet<string> s_prepared = new HashSet<string>();

        /// <summary>
        /// The audit log: one row an event. The event-specific columns are empty where an event
        /// type has no such value.
        /// </summary>
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS audit_event (
    event_id bigserial PRIMARY KEY,
    event_type integer NOT NULL,
    event_time timestamp NOT NULL,
    trustee varchar(255),
    -- 1 or 0, a number as SQL Server's bit, which the report site's SQL takes a yes/no column for
    succeeded smallint,
    entry_id integer,
    name varchar(255)
);
-- The reports read all_events. SQL Server's convert(), DATEADD() and DATEPART() take a type or a
-- date part as a bare word, which PostgreSQL reads as a column: the view names them.
CREATE OR REPLACE VIEW all_events AS SELECT audit_event.*,
    'datetime'::text AS datetime, 'nvarchar'::text AS nvarchar, 'mi'::text AS mi, 'hh'::text AS hh
    FROM audit_event;
-- SQL Server joins strings with +.
DO $$ BEGIN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;
CREATE OR REPLACE FUNCTION sqlserver_interval(part text) RETURNS interval AS $$
    SELECT CASE lower(part)
        WHEN 'yy' THEN interval '1 year' WHEN 'yyyy' THEN interval '1 year' WHEN 'year' THEN interval '1 year'
        WHEN 'mm' THEN interval '1 month' WHEN 'm' THEN interval '1 month' WHEN 'month' THEN interval '1 month'
        WHEN 'wk' THEN interval '1 week' WHEN 'ww' THEN interval '1 week' WHEN 'week' THEN interval '1 week'
        WHEN 'dd' THEN interval '1 day' WHEN 'd' THEN interval '1 day' WHEN 'day' THEN interval '1 day'
        WHEN 'hh' THEN interval '1 hour' WHEN 'hour' THEN interval '1 hour'
        WHEN 'mi' THEN interval '1 minute' WHEN 'n' THEN interval '1 minute' WHEN 'minute' THEN interval '1 minute'
        WHEN 'ss' THEN interval '1 second' WHEN 's' THEN interval '1 second' WHEN 'second' THEN interval '1 second'
    END
$$ LANGUAGE sql IMMUTABLE;
-- DATEADD(part, number, date)
CREATE OR REPLACE FUNCTION dateadd(part text, number integer, date timestamp) RETURNS timestamp AS $$
    SELECT date + number * sqlserver_interval(part)
$$ LANGUAGE sql IMMUTABLE;
-- DATEPART(part, date)
CREATE OR REPLACE FUNCTION datepart(part text, date timestamp) RETURNS integer AS $$
    SELECT CASE lower(part)
        WHEN 'yy' THEN extract(year FROM date) WHEN 'yyyy' THEN extract(year FROM date) WHEN 'year' THEN extract(year FROM date)
        WHEN 'mm' THEN extract(month FROM date) WHEN 'm' THEN extract(month FROM date) WHEN 'month' THEN extract(month FROM date)
        WHEN 'dd' THEN extract(day FROM date) WHEN 'd' THEN extract(day FROM date) WHEN 'day' THEN extract(day FROM date)
        WHEN 'hh' THEN extract(hour FROM date) WHEN 'hour' THEN extract(hour FROM date)
        WHEN 'mi' THEN extract(minute FROM date) WHEN 'n' THEN extract(minute FROM date) WHEN 'minute' THEN extract(minute FROM date)
        WHEN 'ss' THEN floor(extract(second FROM date)) WHEN 's' THEN floor(extract(second FROM date)) WHEN 'second' THEN floor(extract(second FROM date))
    END::integer
$$ LANGUAGE sql IMMUTABLE;
-- convert(nvarchar, date, style): 102 yyyy.mm.dd, 120 yyyy-mm-dd hh:mi:ss, else mon dd yyyy hh:miAM
CREATE OR REPLACE FUNCTION convert(type text, date timestamp, style integer) RETURNS text AS $$
    SELECT CASE style
        WHEN 102 THEN to_char(date, 'YYYY.MM.DD')
        WHEN 120 THEN to_char(date, 'YYYY-MM-DD HH24:MI:SS')
        ELSE to_char(date, 'Mon DD YYYY FMHH12:MIAM')
    END
$$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION convert(type text, date timestamp) RETURNS text AS $$
    SELECT convert(type, date, 0)
$$ LANGUAGE sql IMMUTABLE;
-- convert(nvarchar, number)
CREATE OR REPLACE FUNCTION convert(type text, number integer) RETURNS text AS $$
    SELECT number::text
$$ LANGUAGE sql IMMUTABLE;
-- convert(datetime, text): the forms above (yyyy.mm.dd[ hh:mi]) and what PostgreSQL reads as a timestamp
CREATE OR REPLACE FUNCTION convert(type text, value text) RETURNS timestamp AS $$
    SELECT CASE
        WHEN value ~ '^\d{4}\.\d{1,2}\.\d{1,2} \d{1,2}:\d{1,2}$' THEN to_timestamp(value, 'YYYY.MM.DD HH24:MI')::timestamp
        WHEN value ~ '^\d{4}\.\d{1,2}\.\d{1,2}$' THEN to_timestamp(value, 'YYYY.MM.DD')::timestamp
        ELSE value::timestamp
    END
$$ LANGUAGE sql IMMUTABLE;
";

        /// <summary>
        /// Opens the repository's audit database (named in its configuration) on the configured
        /// server, creating it and its tables, view and functions when they are missing.
        /// </summary>
        public static DbConnection Open(string repository)
        {
            AuditStore store = AuditStore.Load();
            string database = store.Find(repository).Info.AuditDBName;
            DbConnection connection;
            try
            {
                connection = AuditDatabase.Open(store.Connection, database, repository);
            }
            catch (PostgresException e) when (e.SqlState == "3D000")
            {
                using (DbConnection server = AuditDatabase.Open(store.Connection, null, repository))
                using (DbCommand create = server.CreateCommand())
                {
                    create.CommandText = "CREATE DATABASE \"" + database.Replace("\"", "\"\"") + "\"";
                    create.ExecuteNonQuery();
                }
                connection = AuditDatabase.Open(store.Connection, database, repository);
            }
            lock (s_prepared)
            {
                if (s_prepared.Add(connection.ConnectionString))
                {
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = Schema;
                        command.ExecuteNonQuery();
                    }
                }
            }
            return connection;
        }

        /// <summary>Binds a value; text goes untyped, so that the database converts it as SQL Server does (a '5' compares with a number).</summary>
        public static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = new NpgsqlParameter(name, value ?? DBNull.Value);
            if (value is string) parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Turns the "?" markers of SQL built by the report site into the named parameters
        /// @param1, @param2, … in order; a "?" inside a quoted literal stays.
        /// </summary>
        public static string NameMarkers(string sql, ref int next)
        {
            var text = new StringBuilder();
            bool quoted = false;
            foreach (char c in sql)
            {
                if (c == '\'') quoted = !quoted;
                if (c == '?' && !quoted) text.Append("@param").Append(next++);
                else text.Append(c);
            }
            return text.ToString();
        }

        /// <summary>A column name as a quoted identifier.</summary>
        public static string Column(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
