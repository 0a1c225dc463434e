/*
 * Picks the concrete DataBase implementation that matches the database type held by the Manager
 * instance, so callers get a SQL Server, Access or Oracle object without branching themselves;
 * each call returns a new object.
 */
using Prisavex.Ralnevio;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 工厂类
    /// </summary>
    public class DataBaseFactory
    {
        /// <summary>
        /// 管理者
        /// </summary>
        private static Manager manager
        {
            get
            {
                // Fetched again through GetManagerInstance on every read, so a change to DBType
                // shows up on the next CreateDataBase call.
                return Manager.GetManagerInstance();
            }
        }

        /// <summary>
        /// 创建Database类
        /// </summary>
        public static DataBase CreateDataBase()
        {
            switch (manager.DBType)
            {
                case DataBaseType.SqlServer:
                    return new SQLSERVERDataBase();
                case DataBaseType.Access:
                    return new ACCESSDataBase();
                case DataBaseType.Oracle:
                    return new ORACLEDataBase();
                // Any DBType other than the three listed falls back to the Access implementation.
                default:
                    return new ACCESSDataBase();
            }
        }
    }
} 
