// Stands in for IBM's provider IBM.Data.DB2.iSeries and the IBM i behind it: the connection's
// DataSource names an XML file that holds the IBM i's tables (see WCALIB.xml).
using System;
using System.Data.Common;
using System.IO;
using System.Xml.Linq;

namespace IBM.Data.DB2.iSeries
{
    public class iDB2Connection
    {
        private readonly string dataSource;

        public iDB2Connection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object value;
            builder.TryGetValue("DataSource", out value);
            dataSource = value as string;
        }

        internal XElement Library { get; private set; }

        public void Open()
        {
            try
            {
                Library = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataSource)).Root;
            }
            catch (Exception e)
            {
                throw new iDB2Exception("Cannot reach DataSource " + dataSource + ": " + e.Message);
            }
        }

        public void Close()
        {
            Library = null;
        }
    }

    public class iDB2Exception : Exception
    {
        public iDB2Exception(string message) : base(message)
        {
        }
    }
}
