// Stands in for IBM's provider IBM.Data.DB2.iSeries and the IBM i behind it: runs CALL QSYS.QCMDEXC
// (no library list to set here) and the stored procedure <library>.PROMOSHIPR on the DataSource's tables.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace IBM.Data.DB2.iSeries
{
    public class iDB2Command
    {
        private readonly string commandText;
        private readonly iDB2Connection connection;

        public iDB2Command(string commandText, iDB2Connection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        public CommandType CommandType { get; set; }

        public iDB2ParameterCollection Parameters { get; } = new iDB2ParameterCollection();

        public int ExecuteNonQuery()
        {
            if (commandText.StartsWith("CALL QSYS.QCMDEXC ", StringComparison.OrdinalIgnoreCase))
            {
                // This stub runs nothing for a QCMDEXC call and returns 0, whereas on IBM i
                // QCMDEXC executes the CL command it is given.
                return 0;
            }
            XElement library = connection.Library;
            if (!string.Equals(commandText, library.Name.LocalName + ".PROMOSHIPR", StringComparison.OrdinalIgnoreCase))
            {
                throw new iDB2Exception("SQL0204 " + commandText + " not found");
            }
            XElement customer = library.Elements("Customer").FirstOrDefault(c => CharEquals(c, "CUSTOMER"));
            XElement order = customer?.Elements("Order").FirstOrDefault(o => CharEquals(o, "SEARCHPO"));
            if (customer == null)
            {
                Return("@STATUS", "100");
            }
            else if (!CharEquals(customer, "PASSWORD"))
            {
                Return("@STATUS", "105");
            }
            else if (order == null)
            {
                Return("@STATUS", "301");
            }
            else
            {
                Return("@STATUS", "000");
                Return("@CONUMBER", (string)order.Attribute("CONUMBER"));
                Return("@COMPLETESHIP", (string)order.Attribute("COMPLETESHIP"));
                Return("@RTNDATA1", string.Concat(order.Elements()));
            }
            return 0;
        }

        // DB2 compares CHAR values with trailing blanks ignored.
        private bool CharEquals(XElement row, string column)
        {
            object value = Parameters["@" + column].Value;
            return value != null && ((string)row.Attribute(column) ?? "").TrimEnd() == value.ToString().TrimEnd();
        }

        // A CHAR output parameter comes back padded with blanks to its size.
        private void Return(string name, string value)
        {
            iDB2Parameter parameter = Parameters[name];
            parameter.Value = value.PadRight(parameter.Size);
        }
    }
}
