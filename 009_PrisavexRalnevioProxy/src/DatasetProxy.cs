using System.Data;

namespace Prisavex.Ralnevio.Proxy
{
    /// <summary>
    /// 代理版的待办清单和认证情况清单的数据
    /// </summary>
    public class DatasetProxy : DataSet
    {
    }
}
