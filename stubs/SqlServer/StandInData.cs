// Stand-in for SQL Server, used because no SQL Server runs here: the data of sqlserver.xml and the
// few statements the project sends, answered from that data with small targeted parsing (no SQL engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace SqlServerStandIn
{
    /// <summary>
    /// An error as SQL Server reports it (sent to the client as a TDS ERROR token).
    /// </summary>
    public class SqlError : Exception
    {
        public SqlError(int number, byte severity, string message)
            : base(message)
        {
            Number = number;
            Severity = severity;
        }

        public int Number { get; }

        public byte Severity { get; }
    }

    /// <summary>
    /// The state of one connection: who logged in and the current database.
    /// </summary>
    public class Session
    {
        public string Login;
        public string LoginDatabase;
        public string Database;
    }

    /// <summary>
    /// The outcome of one statement: an optional result set (INT or NVARCHAR columns) and an optional row count.
    /// </summary>
    public class StatementResult
    {
        public string[] ColumnNames;
        public bool[] IntColumns;
        public List<object[]> Rows = new List<object[]>();
        public long? RowCount;
        public ushort Command;
    }

    /// <summary>
    /// The logins and databases of the stand-in, kept in memory (an XElement tree) for the life of the server.
    /// </summary>
    public class StandInData
    {
        private const string Name = @"(?:\[(?:[^\]]|\]\])+\]|[A-Za-z_][\w$#]*)";
        private const string Value = @"(?:N?'(?:[^']|'')*'|-?\d+(?:\.\d+)?|@\w+|NULL)";
        private const string Function = @"(?:IS_SRVROLEMEMBER|IS_MEMBER|SERVERPROPERTY)\s*\(\s*'[^']*'\s*\)(?:\s+AS\s+" + Name + ")?";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        private readonly XElement root;
        private readonly object sync = new object();

        public StandInData(string dataFile)
        {
            root = XDocument.Load(dataFile).Root;
            ProductVersion = (string)root.Attribute("productVersion") ?? "15.0.2000.5";
            string folder = Path.GetDirectoryName(Path.GetFullPath(dataFile));
            BackupFolder = Path.GetFullPath(Path.Combine(folder, (string)root.Attribute("backupFolder") ?? "backup"));
            Directory.CreateDirectory(BackupFolder);
        }

        public string ProductVersion { get; }

        public string BackupFolder { get; }

        /// <summary>
        /// Checks a login and its database (empty: master); throws error 18456 or 4060 as SQL Server reports them.
        /// </summary>
        public Session Login(string user, string password, string database)
        {
            lock (sync)
            {
                XElement login = Find(root.Elements("login"), user);
                if (login == null || (string)login.Attribute("password") != password)
                {
                    throw new SqlError(18456, 14, $"Login failed for user '{user}'.");
                }
                if (database.Length == 0)
                {
                    database = "master";
                }
                if (Find(root.Elements("database"), database) == null)
                {
                    throw new SqlError(4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
                }
                return new Session { Login = user, LoginDatabase = database, Database = database };
            }
        }

        /// <summary>
        /// Runs one statement of the list this stand-in knows; parameters are keyed by name with '@'.
        /// </summary>
        public StatementResult Execute(Session session, string sql, IDictionary<string, string> parameters)
        {
            // Only the statement shapes matched below are understood, one statement per call;
            // anything else, including several statements in one batch, gets error 50000, where
            // SQL Server would run any T-SQL.
            string text = sql.Trim().TrimEnd(';').Trim();
            Match m;
            lock (sync)
            {
                if ((m = Regex.Match(text, @"^SELECT\s+" + ListOf(Function) + "$", Options)).Success)
                {
                    return SelectFunctions(session, m.Groups["e"].Captures);
                }
                if ((m = Regex.Match(text, @"^SELECT\s+" + ListOf(Name) + @"\s+FROM\s+(?<db>" + Name + @")\.(?:dbo|\[dbo\])\.(?<t>" + Name + ")$", Options)).Success)
                {
                    return SelectTable(Unquote(m.Groups["db"].Value), Unquote(m.Groups["t"].Value), m.Groups["e"].Captures);
                }
                if ((m = Regex.Match(text, @"^SELECT\s+\*\s+FROM\s+(?<db>" + Name + @")\.sys\.tables$", Options)).Success)
                {
                    return SelectTables(Unquote(m.Groups["db"].Value));
                }
                if ((m = Regex.Match(text, @"^INSERT\s+INTO\s+(?<t>" + Name + @")\s*\(" + ListOf(Name) + @"\)\s*VALUES\s*\((?<v>[\s\S]*)\)$", Options)).Success)
                {
                    Match v = Regex.Match(m.Groups["v"].Value, "^" + ListOf(Value) + "$", Options);
                    if (v.Success)
                    {
                        string[] columns = m.Groups["e"].Captures.Cast<Capture>().Select(c => Unquote(c.Value)).ToArray();
                        string[] values = v.Groups["e"].Captures.Cast<Capture>().Select(c => Evaluate(c.Value, parameters)).ToArray();
                        return Insert(session, Unquote(m.Groups["t"].Value), columns, values);
                    }
                }
                if ((m = Regex.Match(text, @"^UPDATE\s+(?<t>" + Name + @")\s+SET\s+" + ListOf(Name + @"\s*=\s*" + Value) + @"\s+WHERE\s+(?<wc>" + Name + @")\s*=\s*(?<wv>" + Value + ")$", Options)).Success)
                {
                    var changes = m.Groups["e"].Captures.Cast<Capture>()
                        .Select(c => Regex.Match(c.Value, "^(" + Name + @")\s*=\s*(" + Value + ")$", Options))
                        .ToDictionary(a => Unquote(a.Groups[1].Value), a => Evaluate(a.Groups[2].Value, parameters));
                    return Update(session, Unquote(m.Groups["t"].Value), changes, Unquote(m.Groups["wc"].Value), Evaluate(m.Groups["wv"].Value, parameters));
                }
                if ((m = Regex.Match(text, @"^EXEC(?:UTE)?\s+(?:dbo\.)?sp_addrolemember\s+(?<r>" + Value + @")\s*,\s*(?<m>" + Value + ")$", Options)).Success)
                {
                    return AddRoleMember(session, Evaluate(m.Groups["r"].Value, parameters), Evaluate(m.Groups["m"].Value, parameters));
                }
                if ((m = Regex.Match(text, @"^BACKUP\s+DATABASE\s+(?<db>" + Value + "|" + Name + @")\s+TO\s+" + ListOf(@"DISK\s*=\s*" + Value) + @"(?<with>\s+WITH\s+(?<no>NO)?INIT)?$", Options)).Success)
                {
                    string db = m.Groups["db"].Value.StartsWith("@") || m.Groups["db"].Value.EndsWith("'") ? Evaluate(m.Groups["db"].Value, parameters) : Unquote(m.Groups["db"].Value);
                    var files = m.Groups["e"].Captures.Cast<Capture>().Select(c => Evaluate(Regex.Replace(c.Value, @"^DISK\s*=\s*", "", Options), parameters));
                    return Backup(db, files.ToList(), m.Groups["with"].Success && !m.Groups["no"].Success);
                }
            }
            throw new SqlError(50000, 16, "Statement not supported by the SQL Server stand-in: " + text);
        }

        private StatementResult SelectFunctions(Session session, CaptureCollection items)
        {
            var result = new StatementResult { Command = 0xC1, RowCount = 1 };
            var names = new List<string>();
            var ints = new List<bool>();
            var row = new List<object>();
            XElement login = Find(root.Elements("login"), session.Login);
            XElement db = Find(root.Elements("database"), session.Database);
            foreach (Capture item in items)
            {
                Match f = Regex.Match(item.Value, @"^(\w+)\s*\(\s*'([^']*)'\s*\)(?:\s+AS\s+(" + Name + "))?$", Options);
                string function = f.Groups[1].Value.ToUpperInvariant();
                string argument = f.Groups[2].Value;
                names.Add(f.Groups[3].Success ? Unquote(f.Groups[3].Value) : "");
                // SERVERPROPERTY values come back as NVARCHAR here, where SQL Server returns
                // sql_variant, and properties other than ProductVersion and
                // InstanceDefaultBackupPath give null.
                ints.Add(function != "SERVERPROPERTY");
                if (function == "IS_SRVROLEMEMBER")
                {
                    string[] roles = ((string)login.Attribute("serverRoles") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A server role that is not listed gives 0 here, while SQL Server's
                    // IS_SRVROLEMEMBER gives NULL for a role name it does not know; IS_MEMBER
                    // below does the same for database roles.
                    row.Add(roles.Contains(argument, StringComparer.OrdinalIgnoreCase) ? 1 : 0);
                }
                else if (function == "IS_MEMBER")
                {
                    bool owner = argument.Equals("db_owner", StringComparison.OrdinalIgnoreCase) && Same((string)db.Attribute("owner"), session.Login);
                    XElement role = Find(db.Elements("role"), argument);
                    row.Add(owner || (role != null && Find(role.Elements("member"), session.Login) != null) ? 1 : 0);
                }
                else if (argument.Equals("ProductVersion", StringComparison.OrdinalIgnoreCase))
                {
                    row.Add(ProductVersion);
                }
                else if (argument.Equals("InstanceDefaultBackupPath", StringComparison.OrdinalIgnoreCase))
                {
                    row.Add(BackupFolder);
                }
                else
                {
                    row.Add(null);
                }
            }
            result.ColumnNames = names.ToArray();
            result.IntColumns = ints.ToArray();
            result.Rows.Add(row.ToArray());
            return result;
        }

        private StatementResult SelectTable(string database, string tableName, CaptureCollection columns)
        {
            XElement db = Find(root.Elements("database"), database);
            XElement table = db == null ? null : Find(db.Elements("table"), tableName);
            if (table == null)
            {
                throw new SqlError(208, 16, $"Invalid object name '{database}.dbo.{tableName}'.");
            }
            string[] names = columns.Cast<Capture>().Select(c => Unquote(c.Value)).ToArray();
            var result = new StatementResult { Command = 0xC1, ColumnNames = names, IntColumns = new bool[names.Length] };
            foreach (XElement row in table.Elements("row"))
            {
                // Every column is sent as NVARCHAR text and a column the row lacks gives null,
                // while SQL Server keeps each column's declared type and rejects an unknown column
                // name with error 207.
                result.Rows.Add(names.Select(n => (object)Column(row, n)?.Value).ToArray());
            }
            result.RowCount = result.Rows.Count;
            return result;
        }

        private StatementResult SelectTables(string database)
        {
            XElement db = Find(root.Elements("database"), database);
            if (db == null)
            {
                throw new SqlError(208, 16, $"Invalid object name '{database}.sys.tables'.");
            }
            var result = new StatementResult { Command = 0xC1, ColumnNames = new[] { "name", "object_id" }, IntColumns = new[] { false, true } };
            // object_id values are numbered from 1000 in element order and only name and object_id
            // are returned, unlike the real sys.tables view with its many columns and
            // server-assigned ids.
            int objectId = 1000;
            foreach (XElement table in db.Elements("table"))
            {
                result.Rows.Add(new object[] { (string)table.Attribute("name"), objectId++ });
            }
            result.RowCount = result.Rows.Count;
            return result;
        }

        private StatementResult Insert(Session session, string tableName, string[] columns, string[] values)
        {
            XElement table = CurrentTable(session, tableName);
            if (columns.Length != values.Length)
            {
                throw new SqlError(110, 15, "There are fewer columns in the INSERT statement than values specified in the VALUES clause, or the other way round.");
            }
            string key = (string)table.Attribute("primaryKey");
            int keyIndex = Array.FindIndex(columns, c => Same(c, key));
            if (keyIndex >= 0 && table.Elements("row").Any(r => Same(Column(r, key)?.Value, values[keyIndex])))
            {
                string name = (string)table.Attribute("name");
                throw new SqlError(2627, 14, $"Violation of PRIMARY KEY constraint 'PK_{name}'. Cannot insert duplicate key in object 'dbo.{name}'. The duplicate key value is ({values[keyIndex]}).");
            }
            var row = new XElement("row");
            for (int i = 0; i < columns.Length; i++)
            {
                if (values[i] != null)
                {
                    // No column types or column existence are checked: any column name becomes an
                    // attribute and each value is stored as text. The only constraint checked is
                    // the one-column primary key named by the table's primaryKey attribute.
                    row.SetAttributeValue(XmlConvert.EncodeLocalName(columns[i]), values[i]);
                }
            }
            table.Add(row);
            return new StatementResult { Command = 0xC3, RowCount = 1 };
        }

        private StatementResult Update(Session session, string tableName, Dictionary<string, string> changes, string whereColumn, string whereValue)
        {
            XElement table = CurrentTable(session, tableName);
            int count = 0;
            foreach (XElement row in table.Elements("row").Where(r => Same(Column(r, whereColumn)?.Value, whereValue)))
            {
                foreach (var change in changes)
                {
                    Column(row, change.Key)?.Remove();
                    row.SetAttributeValue(XmlConvert.EncodeLocalName(change.Key), change.Value);
                }
                count++;
            }
            return new StatementResult { Command = 0xC5, RowCount = count };
        }

        private StatementResult AddRoleMember(Session session, string roleName, string member)
        {
            XElement role = Find(Find(root.Elements("database"), session.Database).Elements("role"), roleName);
            if (role == null)
            {
                throw new SqlError(15014, 16, $"The role '{roleName}' does not exist in the current database.");
            }
            // Reports the membership rows it added: 1, or 0 for a member already in the role.
            if (Find(role.Elements("member"), member) != null)
            {
                return new StatementResult { Command = 0xE0, RowCount = 0 };
            }
            // Any member name is accepted, while SQL Server's sp_addrolemember requires an
            // existing user or role of the database.
            role.Add(new XElement("member", new XAttribute("name", member)));
            return new StatementResult { Command = 0xE0, RowCount = 1 };
        }

        private StatementResult Backup(string database, List<string> files, bool init)
        {
            XElement db = Find(root.Elements("database"), database);
            if (db == null)
            {
                throw new SqlError(911, 16, $"Database '{database}' does not exist. Make sure that the name is entered correctly.");
            }
            foreach (string file in files)
            {
                string path = Path.GetDirectoryName(file) == "" ? Path.Combine(BackupFolder, file) : file;
                // The file holds the database's XML element as text, not SQL Server's backup
                // format; NOINIT appends another copy of that element to the file.
                string content = db.ToString() + Environment.NewLine;
                if (init)
                {
                    File.WriteAllText(path, content);
                }
                else
                {
                    File.AppendAllText(path, content);
                }
            }
            return new StatementResult();
        }

        private XElement CurrentTable(Session session, string tableName)
        {
            XElement table = Find(Find(root.Elements("database"), session.Database).Elements("table"), tableName);
            if (table == null)
            {
                throw new SqlError(208, 16, $"Invalid object name '{tableName}'.");
            }
            return table;
        }

        /// <summary>
        /// The value of a literal ('...', N'...', number, NULL) or of a parameter (@name).
        /// </summary>
        private static string Evaluate(string token, IDictionary<string, string> parameters)
        {
            token = token.Trim();
            if (token.StartsWith("@"))
            {
                if (!parameters.TryGetValue(token, out string value))
                {
                    throw new SqlError(137, 15, $"Must declare the scalar variable \"{token}\".");
                }
                return value;
            }
            if (token.Equals("NULL", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (token.EndsWith("'"))
            {
                int start = token.IndexOf('\'');
                return token.Substring(start + 1, token.Length - start - 2).Replace("''", "'");
            }
            return token;
        }

        /// <summary>
        /// A regex for a comma-separated list of the given element, each captured in group "e".
        /// </summary>
        private static string ListOf(string element)
        {
            return @"\s*(?<e>" + element + @")\s*(?:,\s*(?<e>" + element + @")\s*)*";
        }

        private static string Unquote(string name)
        {
            return name.StartsWith("[") ? name.Substring(1, name.Length - 2).Replace("]]", "]") : name;
        }

        private static bool Same(string a, string b)
        {
            return a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static XElement Find(IEnumerable<XElement> elements, string name)
        {
            return elements.FirstOrDefault(e => Same((string)e.Attribute("name"), name));
        }

        private static XAttribute Column(XElement row, string column)
        {
            string name = XmlConvert.EncodeLocalName(column);
            return row.Attributes().FirstOrDefault(a => Same(a.Name.LocalName, name));
        }
    }
}
