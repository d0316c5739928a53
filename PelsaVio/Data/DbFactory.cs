/*
 * Returns a new SqliteDb as the IDb driver on each call.
 */
namespace PelsaVio.Data
{
    public class DbFactory
    {
        public IDb DriverDb()
        {
            return new SqliteDb();
        }
    }
}
