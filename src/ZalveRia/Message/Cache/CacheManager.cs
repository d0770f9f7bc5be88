/*
 * Hands out new instances through Define; the private constructor prevents direct construction.
 */
using ZalveRia.Utils;

namespace ZalveRia.Message.Cache
{
    public class CacheManager
    {
        private CacheManager() { }

        public static CacheManager Define()
        {
            return new CacheManager();
        }
    }
}
