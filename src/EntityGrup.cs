/*
 * Group numbers; cast to int, they fit Entity.GetEntity's GrupID filter.
 */
namespace DernekDesktop
{
    public enum EntityGrup
    {
        SosyalGuvencesi = 1,
        EvDurumu = 2
    }
}
