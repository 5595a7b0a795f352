/*
 * Only Object is defined, and as the zero value it is the default.
 */
namespace Assets.Core.Utility
{
    public enum CacheType
    {
        Object,
    }
}
