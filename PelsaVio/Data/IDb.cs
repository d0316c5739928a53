/*
 * The data-access contract the controls use in the order Open, queries, Close; SqliteDb implements
 * it, and its TopRow returns null when nothing matches.
 */
using System.Data;

namespace PelsaVio.Data
{
    public interface IDb
    {
        void Open();
        void Close();
        DataRow TopRow(string fields, string table, string where, string orderBy, params object[] args);
        System.Data.DataTable DataTable(string fields, string table, string where, string orderBy, params object[] args);
        int Scalar(string expression, string table, string where);
        void Insert(string table, string[,] columns);
        void Update(string table, string[,] columns, string where);
        void Delete(string table, string where);
        System.Data.DataTable DataTablePageSplit(string fields, string table, string where, string orderBy, string pageIndex, string pageSize, string keyField);
    }
}
