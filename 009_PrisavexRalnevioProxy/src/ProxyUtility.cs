/*
 * Builds one shared DatasetProxy on first read of the property and returns that same instance
 * afterwards.
 */
namespace Prisavex.Ralnevio.Proxy
{
    public class ProxyUtility
    {
        private static DatasetProxy datasetProxy;

        public static DatasetProxy DatasetProxyInstance
        {
            get
            {
                // Construction waits for the first get.
                if (datasetProxy == null)
                    datasetProxy = new DatasetProxy();

                return datasetProxy;
            }

        }

    }
}
