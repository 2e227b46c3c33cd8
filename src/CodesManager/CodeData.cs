/*
 * Gives each named code a fixed index from 0 to 91, with MAXNAMES as the count, and defines a
 * record holding one code's text fields and a flag.
 */
namespace CodesManager
{

    public enum CodeNames
    {
        /// <summary>
        /// Entries mostly come in runs of six, one purchase entry and then five bonus entries. For
        /// example, APROJECTPURCHAS is 0 and APROJECTBONUS01 to 05 are 1 to 5. The B run from 6 to
        /// 10 has only five entries.
        /// </summary>
        APROJECTPURCHAS = 0,
        APROJECTBONUS01 = 1,
        APROJECTBONUS02 = 2,
        APROJECTBONUS03 = 3,
        APROJECTBONUS04 = 4,
        APROJECTBONUS05 = 5,
        BBRAINPURCHASED = 6,
        BBRAINUNLIMITED = 7,
        BBRAINREGULARMO = 8,
        BBRAINSBONUS001 = 9,
        BBRAINSBONUS002 = 10,
        CPHYSMK1PURCHAS = 11,
        CPHYSMK1BONUS01 = 12,
        CPHYSMK1BONUS02 = 13,
        CPHYSMK1BONUS03 = 14,
        CPHYSMK1BONUS04 = 15,
        CPHYSMK1BONUS05 = 16,
        DPHYSMK2PURCHAS = 17,
        DPHYSMK2BONUS01 = 18,
        DPHYSMK2BONUS02 = 19,
        DPHYSMK2BONUS03 = 20,
        DPHYSMK2BONUS04 = 21,
        DPHYSMK2BONUS05 = 22,
        EPHYSMK3PURCHAS = 23,
        EPHYSMK3BONUS01 = 24,
        EPHYSMK3BONUS02 = 25,
        EPHYSMK3BONUS03 = 26,
        EPHYSMK3BONUS04 = 27,
        EPHYSMK3BONUS05 = 28,
        FCASTLEPURCHASE = 29,
        FCASTLEBONUS001 = 30,
        FCASTLEBONUS002 = 31,
        FCASTLEBONUS003 = 32,
        FCASTLEBONUS004 = 33,
        FCASTLEBONUS005 = 34,
        GELASTOPURCHASE = 35,
        GELASTOBONUS001 = 36,
        GELASTOBONUS002 = 37,
        GELASTOBONUS003 = 38,
        GELASTOBONUS004 = 39,
        GELASTOBONUS005 = 40,
        HWORMSPRUCHASED = 41,
        HWORMSBONUS0001 = 42,
        HWORMSBONUS0002 = 43,
        HWORMSBONUS0003 = 44,
        HWORMSBONUS0004 = 45,
        HWORMSBONUS0005 = 46,
        IRACINGPURCHASE = 47,
        IRACINGBONUS001 = 48,
        IRACINGBONUS002 = 49,
        IRACINGBONUS003 = 50,
        IRACINGBONUS004 = 51,
        IRACINGBONUS005 = 52,
        J20RPGPURCHASED = 53,
        J20RPGBONUS0001 = 54,
        J20RPGBONUS0002 = 55,
        J20RPGBONUS0003 = 56,
        J20RPGBONUS0004 = 57,
        J20RPGBONUS0005 = 58,
        KPLATFORMPURCHA = 59,
        KPLATFORMBONUS1 = 60,
        KPLATFORMBONUS2 = 61,
        KPLATFORMBONUS3 = 62,
        KPLATFORMBONUS4 = 63,
        KPLATFORMBONUS5 = 64,
        LZOOMBIESPURCHA = 65,
        LZOOMBIESBONUS1 = 66,
        LZOOMBIESBONUS2 = 67,
        LZOOMBIESBONUS3 = 68,
        LZOOMBIESBONUS4 = 69,
        LZOOMBIESBONUS5 = 70,
        MDUMMY1PURCHASE = 71,
        MDUMMY1BONUS001 = 72,
        MDUMMY1BONUS002 = 73,
        MDUMMY1BONUS003 = 74,
        MDUMMY1BONUS004 = 75,
        MDUMMY1BONUS005 = 76,
        NDUMMY2PURCHASE = 77,
        NDUMMY2BONUS001 = 78,
        NDUMMY2BONUS002 = 79,
        NDUMMY2BONUS003 = 80,
        NDUMMY2BONUS004 = 81,
        NDUMMY2BONUS005 = 82,
        ODUMMY3PURCHASE = 83,
        ODUMMY3BONUS001 = 84,
        ODUMMY3BONUS002 = 85,
        ODUMMY3BONUS003 = 86,
        ODUMMY3BONUS004 = 87,
        ODUMMY3BONUS005 = 88,
        /// <summary>
        /// The last three entries, 89 to 91, stand outside the purchase-and-bonus runs.
        /// </summary>
        ZXNADEVTEST0001 = 89,
        ZXNADEVTEST0002 = 90,
        ZXNADEVTEST0003 = 91,
        /// <summary>
        /// MAXNAMES (92) equals the number of entries before it, so it can size an array indexed by
        /// CodeNames or bound a loop over them. Because every value is explicit, a new entry needs
        /// its own number, and MAXNAMES must be raised to match.
        /// </summary>
        MAXNAMES = 92,
    }

    /// <summary>
    /// As a struct, CodeData is copied on assignment. A default instance has all three strings null
    /// and BonusContent false, so code that reads the strings must allow for null.
    /// </summary>
    public struct CodeData
    {
        public string Code;
        public string TitleFrom;
        public string DescriptionBonusContent;
        public string DescriptionObtained;
        public bool BonusContent;
    }
}
