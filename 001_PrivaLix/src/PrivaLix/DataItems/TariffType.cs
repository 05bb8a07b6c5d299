/*
 * Tariff kinds; Trial is zero, so it is the default, not Undefined.
 */
namespace PrivaLix.DataItems
{
    public enum TariffType
    {
        Trial,
        PerUser,
        PerData,
        PerDomain,
        Undefined
    }
}
