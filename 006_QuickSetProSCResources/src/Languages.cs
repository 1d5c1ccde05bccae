/*
 * Lists the language choices. Values run from 0 to 3 in declaration order, so reordering the
 * members changes them.
 */
namespace QuickSetProSC.Resources
{
    public enum Languages
    {
        English,
        German,
        French,
        Dutch
    }
}
