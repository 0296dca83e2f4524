/*
 * Update item kinds; Unkown is 0, the default value.
 */
namespace Zendania.A05.Service.NWAA
{
    public enum ItemType
    {
        Unkown,
        AutoUpdate,
        EasyUpdate,
        ServicePack
    }
}
