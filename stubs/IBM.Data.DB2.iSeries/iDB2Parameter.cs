// Stands in for IBM's provider IBM.Data.DB2.iSeries and the IBM i behind it: a command's parameters, found by name.
using System;
using System.Collections.Generic;
using System.Data;

namespace IBM.Data.DB2.iSeries
{
    public enum iDB2DbType
    {
        Char,
        Integer,
    }

    public class iDB2Parameter
    {
        internal iDB2Parameter(int size)
        {
            Size = size;
        }

        internal int Size { get; }

        public ParameterDirection Direction { get; set; }

        public object Value { get; set; }
    }

    public class iDB2ParameterCollection
    {
        private readonly Dictionary<string, iDB2Parameter> parameters = new Dictionary<string, iDB2Parameter>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The type argument is ignored and a second Add with the same name replaces the first, so
        /// no parameter here ever reports its iDB2DbType, unlike the provider's iDB2Parameter,
        /// which keeps it.
        /// </summary>
        public iDB2Parameter Add(string parameterName, iDB2DbType type, int size)
        {
            return parameters[parameterName] = new iDB2Parameter(size);
        }

        public iDB2Parameter Add(string parameterName, iDB2DbType type)
        {
            return Add(parameterName, type, 0);
        }

        public iDB2Parameter this[string parameterName]
        {
            get { return parameters[parameterName]; }
        }
    }
}
