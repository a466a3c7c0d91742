/// <summary>
/// Holds the store product IDs as compile-time string constants; AdsManager maps, queries and
/// prices a subset of them: remove ads, cash packs 4 to 6 and the three weapon packs.
/// </summary>
public class Constants
{
    // SKUs for our products: either managed or unmanaged
    public const string SKU_RemoveAdd = "remove_ads";
    public const string SKU_UL = "unlock_levels";
    public const string SKU_CASHPACK1 = "cp_1";
    public const string SKU_CASHPACK2 = "cp_2";
    public const string SKU_CASHPACK3 = "cp_3";
    public const string SKU_CASHPACK4 = "cp_4";
    public const string SKU_SMGPACK = "smg_pack";
    public const string SKU_AK47PACK = "ak47_pack";
    public const string SKU_M4PACK = "m4_pack";
    public const string SKU_CASHPACK5 = "cp_5";
    public const string SKU_CASHPACK6 = "cp_6";
}
