/*
 * Maps a generic code to a new OEM information object. Each call builds a fresh instance, so a
 * PCUserFriendlyName set on one result does not appear in the next.
 */
using System.Resources;
namespace QuickSetProSC.Resources
{
    public class OEMInfromation
    {
        public static IOEMInformation GetOemInformation(string genericCode)
        {
            // Matching is exact and case-sensitive. Null or any unlisted string falls to default
            // and throws. Passing any class's GenericId back returns that same class.
            switch (genericCode)
            {
                case OEMCodes.TALRIVAN:
                    return new TalriVanInformation();
                case OEMCodes.Thorn:
                    return new ThornInformation();

                case OEMCodes.Bellelio:
                    return new BellelioInformation();

                case OEMCodes.Jalmevio:
                    return new JalmevioInformation();

                case OEMCodes.QSPUB:
                    return new QSPUBInformation();

                case OEMCodes.SOLRIZO:
                    return new SolrizoOEMInformation();
                case OEMCodes.Daldetia:
                    return new DaldetiaInformation();

                default:
                    throw new InvalidOEMCodeException();

            }
        }


    }
}
