/*
 * Holds the generic codes that GetOemInformation switches on. Each OEM class returns its own
 * constant from GenericId.
 */
namespace QuickSetProSC.Resources
{
    public class OEMCodes
    {
        public const string TALRIVAN = "flgk701x";
        public const string Thorn = "t8ku0nja";
        public const string Bellelio = "ho90id0v";
        public const string Jalmevio = "5bhr13gz";
        public const string QSPUB = "ik5ze564";
        public const string SOLRIZO = "q9vwi4e4";
        public const string Daldetia = "pn6ecgsk";

    }
}
