// Stand-in for the Jet OLE DB provider over SQLite: fills DataSets and writes their changes back.
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Fill and Update come from DbDataAdapter; this class only gives the commands their
    /// OleDb types.
    /// </summary>
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
