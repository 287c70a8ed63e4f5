/*
 * Connects the game's shop screens to Unity IAP. It registers 34 consumable products, starts
 * purchases and turns each confirmed purchase into in-game unlocks. A ShopID from the UI is mapped
 * by GetIDFromShopID to a product id, which BuyProductID hands to the store controller. The store
 * later calls ProcessPurchase, which validates the receipt and passes the product id to
 * RealProcess; RealProcess guards against a repeat grant, unlocks the pack's entries, shows a
 * message, saves and refreshes the shop popup. The static controller references are set only in
 * OnInitialized, so store buying and store pricing wait on that callback, while InitTapTapPrice,
 * GetProductPriceTapTap and TAPTAPRealProcess price and grant from local data without the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


/// <summary>
/// Implements IStoreListener so that this instance can be passed to UnityPurchasing.Initialize,
/// after which the library calls OnInitialized, OnInitializeFailed, ProcessPurchase and
/// OnPurchaseFailed on it. It must sit on a GameObject so that Awake runs and sets up the
/// singleton.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Assigned by the first instance's Awake. Every later instance destroys itself before
    /// assigning, so while the first object lives this field keeps pointing at it.
    /// </summary>
    public static Purchaser single;

    /// <summary>
    /// Product ids as registered with Unity IAP, the first argument to AddProduct. They are also
    /// the strings that RealProcess receives through definition.id and compares against, and
    /// GetIDFromShopID returns them for the UI's ShopID values.
    /// </summary>
    private static string kIDOriginalMawangPackage = "originalmawangpackage";
    /// <summary>
    /// Adding a product means touching six places in step: a product id here, a store id below, an
    /// AddProduct call, a GetIDFromShopID case, a GetGoogleFromID branch and a RealProcess branch,
    /// plus a price entry in InitTapTapPrice.
    /// </summary>
    private static string kIDOriginalAutoPackage = "originalautopackage";
    private static string kIDOriginalMawangCompletePackage = "originalmawangcompletepackage";
    private static string kIDOriginalMawangBoostPackage = "originalmawangboostpackage";
    private static string kIDOriginalMonsterPackage = "originalmonsterpackage";
    private static string kIDOriginalMonsterFullPackage = "originalmonsterfullpackage";
    private static string kIDOriginalRoomPackage = "originalroompackage";
    private static string kIDOriginalDungeonPackage = "originaldungeonpackage";
    private static string kIDOriginalMawangRebecca = "originalmawangrebecca";
    private static string kIDOriginalMawangEmma = "originalmawangemma";
    private static string kIDOriginalMawangTania = "originalmawangtania";
    private static string kIDOriginalMawangFloria = "originalmawangfloria";
    private static string kIDOriginalMawangMeriel = "originalmawangmeriel";
    private static string kIDOriginalInheritMonster = "originalinheritmonster";

    /// <summary>
    /// The exact text of each id matters. RealProcess compares with StringComparison.Ordinal, so
    /// any change in case or spelling here without the same change wherever the id is used would
    /// send that purchase to the unrecognized branch.
    /// </summary>
    private static string kIDAwakeMawangFullPack = "awakemawangfullpack";
    private static string kIDAwakeRoomPack = "awakeroompack";
    private static string kIDAwakeEquipmentPack = "awakeequipmentpack";
    private static string kIDAwakeDungeonPack = "awakedungeonpack";
    private static string kIDAwakeRoomContainer = "awakeroomcontainer";
    private static string kIDAwakeSkillPack = "awakeskillpack";
    private static string kIDAwakeMawangPack = "awakemawangpack";
    private static string kIDAwakeMonsterContainer = "awakemonstercontainer";

    /// <summary>
    /// The skin, torture, seasonal and adventure groups follow the same pattern as the groups
    /// above: one product id, one store id, one ShopID case, one RealProcess branch and one price
    /// entry each.
    /// </summary>
    private static string kIDKrMWSkinPackage = "krmwskinpackage";
    private static string kIDJpMWSkinPackage = "jpmwskinpackage";
    private static string kIDCnMWSkinPackage = "cnmwskinpackage";

    private static string kIDBeachSkinPackage = "beachskinpackage";

    private static string kIDTortureBasicPackage = "torturebasicpackage";
    private static string kIDTortureAdvancedPackage = "tortureadvancedpackage";
    private static string kIDTortureFullPackage = "torturefullpackage";

    private static string kIDHalloweenSkinPackage = "holloweenskinpackage";
    private static string kIDWinterSkinPackage = "winterskinpackage";
    private static string kIDLittleSkinPackage = "littleskinpackage";

    private static string kIDAdventureBasicPackage = "adventurebasicpackage";
    private static string kIDAdventureMasterPackage = "adventuremasterpackage";

    /// <summary>
    /// Store-specific ids. InitializePurchasing registers each one under both GooglePlay and
    /// AppleAppStore, so the same string has to exist in both stores' catalogues. They are also the
    /// keys of dictShopPrice.
    /// </summary>
    private static string kGoogleNonCSOriginalMawangPackage = "dm_ori_mw_package";
    private static string kGoogleNonCSAutoPackage = "dm_ori_auto_package";
    private static string kGoogleNonCSMawangCompletePackage = "dm_ori_mw_complete_package";
    private static string kGoogleNonCSMawangBoostPackage = "dm_mw_boost_package";
    private static string kGoogleNonCSMonsterPackage = "dm_ori_fusion_package";
    private static string kGoogleNonCSMonsterFullPackage = "dm_ori_inherit_monster_package";
    private static string kGoogleNonCSRoomPackage = "dm_ori_specialroom_package";
    private static string kGoogleNonCSDungeonPackage = "dm_ori_dungeon_package";
    private static string kGoogleNonCSMawangRebecca = "dm_ori_mw_rebecca";
    private static string kGoogleNonCSMawangEmma = "dm_ori_mw_emma";
    private static string kGoogleNonCSMawangTania = "dm_ori_mw_tania";
    private static string kGoogleNonCSMawangFloria = "dm_ori_mw_floria";
    private static string kGoogleNonCSMawangMeriel = "dm_ori_mw_meriel";
    private static string kGoogleNonCSInheritMonster = "dm_ori_inherit_monster";


    /// <summary>
    /// Store ids for the awake group. GetGoogleFromID pairs each of them with its kIDAwake product
    /// id, and that pairing has to match the AddProduct calls so that local prices and store
    /// products agree.
    /// </summary>
    private static string kGoogleNonCSAwkMawangFullPackage = "dm_awk_mw_full_pack";
    private static string kGoogleNonCSAwkRoomPackage = "dm_awk_room_pack";
    private static string kGoogleNonCSAwkEquipmentPackage = "dm_awk_equip_pack";
    private static string kGoogleNonCSAwkDungeonPackage = "dm_awk_dungeon_pack";
    private static string kGoogleNonCSAwkRoomContainer = "dm_awk_room_container";
    private static string kGoogleNonCSAwkSkillPackage = "dm_awk_skill_pack";
    private static string kGoogleNonCSAwkMawangPackage = "dm_awk_mw_pack";
    private static string kGoogleNonCSAwkMonsterContainer = "dm_awk_mon_container";

    private static string kGoogleNonCSKrMWSkinPackage = "dm_kr_mwskin_pack";
    private static string kGoogleNonCSJpMWSkinPackage = "dm_jp_mw_skin_pack";
    private static string kGoogleNonCSCnMWSkinPackage = "dm_cn_mw_skin_pack";

    private static string kGoogleNonCSBeachSkinPackage = "dm_beach_skin_pack";

    private static string kGoogleNonCSTortureBasicPackage = "dm_torture_basic_pack";
    private static string kGoogleNonCSTortureAdvancedPackage = "dm_torture_advanced_pack";
    private static string kGoogleNonCSTortureFullPackage = "dm_torture_full_pack";

    private static string kGoogleNonCSHalloweenSkinPackage = "dm_halloween_skin_pack";
    private static string kGoogleNonCSWinterSkinPackage = "dm_winter_skin_pack";
    private static string kGoogleNonCSLittleSkinPackage = "dm_my_little_darklords_skin_pack";

    private static string kGoogleNonCSAdventureBasicPackage = "dm_adventure_basic_pack";
    private static string kGoogleNonCSAdventureMasterPackage = "dm_adventure_master_pack";

    /// <summary>
    /// Static, so they outlive any single Purchaser instance. Only OnInitialized assigns them,
    /// nothing here resets them, and IsInitialized requires both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static Action<bool> restoreResultCallback;

    /// <summary>
    /// Values that InitTapTapPrice stores in dictShopPrice and GetProductPriceTapTap returns.
    /// Several products share each field, so changing one field reprices all of them: nPrice_22000
    /// backs nine entries, nPrice_11000 seven, nPrice_3900 five, nPrice_21000 four and nPrice_33000
    /// three, while the remaining six fields back one entry each.
    /// </summary>
    private int nPrice_11000 = 60;
    private int nPrice_22000 = 118;
    private int nPrice_33000 = 178;
    private int nPrice_3900 = 18;
    private int nPrice_5900 = 30;
    private int nPrice_9900 = 50;
    private int nPrice_19000 = 98;
    private int nPrice_29000 = 153;
    private int nPrice_21000 = 113;
    private int nPrice_55000 = 283;
    private int nPrice_32000 = 168;

    /// <summary>
    /// Keyed by store-specific id, not by product id or ShopID. It stays empty until
    /// InitTapTapPrice runs, because neither Awake nor InitializePurchasing fills it.
    /// </summary>
    private Dictionary<string, int> dictShopPrice = new Dictionary<string, int>();

    #region DefaultUnity

	/// <summary>
	/// Keeps a single persistent instance. The first Awake claims single, marks its object to
	/// survive scene loads and starts store setup. Any later copy destroys its whole GameObject and
	/// returns before touching the static store state.
	/// </summary>
	private void Awake()
    {
        // Uses UnityEngine.Object's bool conversion, which is false for a destroyed object as well
        // as for null, so a new copy takes over if the previous one has already been destroyed.
        if (single)
        {
            // Destroy takes effect at the end of the frame, not at once, so the return below is
            // what stops this duplicate from overwriting single and starting a second setup.
            Destroy(gameObject);
            return;
        }
        single = this;
        // The store sends its callbacks to this instance after UnityPurchasing.Initialize(this,
        // builder), so the object has to outlive scene changes for those callbacks to keep
        // reaching a live listener.
        DontDestroyOnLoad(gameObject);
        // Runs on every start of the first instance. Because the controller is static, a copy that
        // was destroyed and recreated does not register the products a second time once setup has
        // finished.
        TryInitialize();
    }

    #endregion
    #region Initialize

    /// <summary>
    /// Rebuilds the local price table from scratch: Clear first, then one Add per store-specific
    /// id, 34 in all, covering every kGoogleNonCS field. Clear matters because Dictionary.Add
    /// throws ArgumentException on a key that is already present, so a second call without it would
    /// fail on the first entry. It must run before GetProductPriceTapTap. Example:
    /// kGoogleNonCSAwkDungeonPackage is stored with nPrice_33000, so a lookup for it yields 178.
    /// </summary>
    public void InitTapTapPrice()
    {
        dictShopPrice.Clear();

        // Entries are grouped by theme, and their order has no effect on lookups; what matters is
        // that each store id appears exactly once, since a repeated key would throw inside this
        // method.
        dictShopPrice.Add(kGoogleNonCSAwkDungeonPackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSAwkEquipmentPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSAwkRoomPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSAwkSkillPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSAwkMawangFullPackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSAwkMawangPackage, nPrice_22000);

        // The five single-character entries all share nPrice_3900, which is 18.
        dictShopPrice.Add(kGoogleNonCSMawangEmma, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangFloria, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangMeriel, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangRebecca, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangTania, nPrice_3900);

        // Both awake containers are priced at nPrice_11000, which is 60; the inherit entry uses
        // nPrice_5900, which is 30, the only use of that field.
        dictShopPrice.Add(kGoogleNonCSAwkRoomContainer, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSAwkMonsterContainer, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSInheritMonster, nPrice_5900);

        dictShopPrice.Add(kGoogleNonCSMawangBoostPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMawangCompletePackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSOriginalMawangPackage, nPrice_11000);

        dictShopPrice.Add(kGoogleNonCSAutoPackage, nPrice_22000);

        dictShopPrice.Add(kGoogleNonCSDungeonPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSRoomPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMonsterPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMonsterFullPackage, nPrice_22000);


        // The three regional skin packs share nPrice_22000, which is 118.
        dictShopPrice.Add(kGoogleNonCSKrMWSkinPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSJpMWSkinPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSCnMWSkinPackage, nPrice_22000);

        dictShopPrice.Add(kGoogleNonCSBeachSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSHalloweenSkinPackage, nPrice_21000);

        // The three torture tiers each have a field of their own: basic 50, advanced 98 and full
        // 153.
        dictShopPrice.Add(kGoogleNonCSTortureBasicPackage, nPrice_9900);
        dictShopPrice.Add(kGoogleNonCSTortureAdvancedPackage, nPrice_19000);
        dictShopPrice.Add(kGoogleNonCSTortureFullPackage, nPrice_29000);

        dictShopPrice.Add(kGoogleNonCSWinterSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSLittleSkinPackage, nPrice_21000);

        // The two adventure packs have the highest values in the table: basic 168 from
        // nPrice_32000 and master 283 from nPrice_55000.
        dictShopPrice.Add(kGoogleNonCSAdventureBasicPackage, nPrice_32000);
        dictShopPrice.Add(kGoogleNonCSAdventureMasterPackage, nPrice_55000);
    }

    /// <summary>
    /// Checks only m_StoreController, while InitializePurchasing also checks the extension
    /// provider. Both are set together in OnInitialized, so the two guards agree once setup has
    /// finished. It is public, so it can be called again after OnInitializeFailed, which leaves
    /// both references null.
    /// </summary>
    public void TryInitialize()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Builds a ConfigurationBuilder on StandardPurchasingModule, registers all 34 products as
    /// Consumable and hands the builder to UnityPurchasing.Initialize with this object as the
    /// listener. The result is asynchronous: success arrives in OnInitialized and failure in
    /// OnInitializeFailed. Until then IsInitialized stays false, BuyProductID only logs and
    /// GetProductPrice returns "Error".
    /// </summary>
    public void InitializePurchasing()
    {

        // Returns early when a controller and an extension provider are already held, so an
        // initialized store never has its products registered a second time.
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule selects the store for the current platform at run time, which
        // is why each product below lists an id for both GooglePlay and AppleAppStore.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each AddProduct call maps one product id to a store-specific id per store, and here both
        // stores get the same kGoogleNonCS string. The product id, not the store id, is what
        // RealProcess later receives through definition.id.
        builder.AddProduct(kIDOriginalMawangPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSOriginalMawangPackage, GooglePlay.Name },
            { kGoogleNonCSOriginalMawangPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalAutoPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAutoPackage, GooglePlay.Name },
            { kGoogleNonCSAutoPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangCompletePackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangCompletePackage, GooglePlay.Name },
            { kGoogleNonCSMawangCompletePackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangBoostPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangBoostPackage, GooglePlay.Name },
            { kGoogleNonCSMawangBoostPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMonsterPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMonsterPackage, GooglePlay.Name },
            { kGoogleNonCSMonsterPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMonsterFullPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMonsterFullPackage, GooglePlay.Name },
            { kGoogleNonCSMonsterFullPackage, AppleAppStore.Name }});

        // Room and dungeon packs for the original group; their GetGoogleFromID pairs are
        // kIDOriginalRoomPackage with dm_ori_specialroom_package and kIDOriginalDungeonPackage
        // with dm_ori_dungeon_package.
        builder.AddProduct(kIDOriginalRoomPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSRoomPackage, GooglePlay.Name },
            { kGoogleNonCSRoomPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalDungeonPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSDungeonPackage, GooglePlay.Name },
            { kGoogleNonCSDungeonPackage, AppleAppStore.Name }});

        // Single-character products. Each one still passes through RealProcess's pack logic, so
        // its ValueKey needs pack data in BData just like the larger packs.
        builder.AddProduct(kIDOriginalMawangRebecca, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangRebecca, GooglePlay.Name },
            { kGoogleNonCSMawangRebecca, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangEmma, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangEmma, GooglePlay.Name },
            { kGoogleNonCSMawangEmma, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangTania, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangTania, GooglePlay.Name },
            { kGoogleNonCSMawangTania, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangFloria, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangFloria, GooglePlay.Name },
            { kGoogleNonCSMawangFloria, AppleAppStore.Name }});
        builder.AddProduct(kIDOriginalMawangMeriel, ProductType.Consumable, new IDs(){
            { kGoogleNonCSMawangMeriel, GooglePlay.Name },
            { kGoogleNonCSMawangMeriel, AppleAppStore.Name }});

        builder.AddProduct(kIDOriginalInheritMonster, ProductType.Consumable, new IDs(){
            { kGoogleNonCSInheritMonster, GooglePlay.Name },
            { kGoogleNonCSInheritMonster, AppleAppStore.Name }});

        // Awake group. The product ids use "pack" rather than "package", and these exact strings
        // are what RealProcess matches, so registration and comparison have to use the same
        // fields.
        builder.AddProduct(kIDAwakeMawangFullPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkMawangFullPackage, GooglePlay.Name },
            { kGoogleNonCSAwkMawangFullPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeRoomPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkRoomPackage, GooglePlay.Name },
            { kGoogleNonCSAwkRoomPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeEquipmentPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkEquipmentPackage, GooglePlay.Name },
            { kGoogleNonCSAwkEquipmentPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeDungeonPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkDungeonPackage, GooglePlay.Name },
            { kGoogleNonCSAwkDungeonPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeRoomContainer, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkRoomContainer, GooglePlay.Name },
            { kGoogleNonCSAwkRoomContainer, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeSkillPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkSkillPackage, GooglePlay.Name },
            { kGoogleNonCSAwkSkillPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeMawangPack, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkMawangPackage, GooglePlay.Name },
            { kGoogleNonCSAwkMawangPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAwakeMonsterContainer, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAwkMonsterContainer, GooglePlay.Name },
            { kGoogleNonCSAwkMonsterContainer, AppleAppStore.Name }});

        // Regional skin packs. Each is a separate product with its own ShopID and guard, so buying
        // one does not mark the other two as owned.
        builder.AddProduct(kIDKrMWSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSKrMWSkinPackage, GooglePlay.Name },
            { kGoogleNonCSKrMWSkinPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDJpMWSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSJpMWSkinPackage, GooglePlay.Name },
            { kGoogleNonCSJpMWSkinPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDCnMWSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSCnMWSkinPackage, GooglePlay.Name },
            { kGoogleNonCSCnMWSkinPackage, AppleAppStore.Name }});

        builder.AddProduct(kIDBeachSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSBeachSkinPackage, GooglePlay.Name },
            { kGoogleNonCSBeachSkinPackage, AppleAppStore.Name }});

        // The torture tiers are three independent products. RealProcess checks each one against
        // its own ShopID, so owning the basic tier does not block buying the advanced or full
        // tier.
        builder.AddProduct(kIDTortureBasicPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSTortureBasicPackage, GooglePlay.Name },
            { kGoogleNonCSTortureBasicPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDTortureAdvancedPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSTortureAdvancedPackage, GooglePlay.Name },
            { kGoogleNonCSTortureAdvancedPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDTortureFullPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSTortureFullPackage, GooglePlay.Name },
            { kGoogleNonCSTortureFullPackage, AppleAppStore.Name }});

        builder.AddProduct(kIDHalloweenSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSHalloweenSkinPackage, GooglePlay.Name },
            { kGoogleNonCSHalloweenSkinPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDWinterSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSWinterSkinPackage, GooglePlay.Name },
            { kGoogleNonCSWinterSkinPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDLittleSkinPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSLittleSkinPackage, GooglePlay.Name },
            { kGoogleNonCSLittleSkinPackage, AppleAppStore.Name }});

        // Last registration. The builder holds all 34 products before Initialize reads it; a
        // product added after the call below would not be part of this setup.
        builder.AddProduct(kIDAdventureBasicPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAdventureBasicPackage, GooglePlay.Name },
            { kGoogleNonCSAdventureBasicPackage, AppleAppStore.Name }});
        builder.AddProduct(kIDAdventureMasterPackage, ProductType.Consumable, new IDs(){
            { kGoogleNonCSAdventureMasterPackage, GooglePlay.Name },
            { kGoogleNonCSAdventureMasterPackage, AppleAppStore.Name }});

        // Starts the asynchronous store connection and returns at once. Purchases are possible
        // only after the OnInitialized callback has stored the controller.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// True only after OnInitialized has stored both references. Nothing here resets them, so once
    /// it is true it stays true for the rest of the session.
    /// </summary>
    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    #endregion
    #region BuyProduct

    /// <summary>
    /// Entry point from the shop UI: the ShopID goes through GetIDFromShopID and then BuyProductID.
    /// No result is returned; the outcome arrives later through ProcessPurchase or
    /// OnPurchaseFailed, or shows only as a log line if the store is not ready.
    /// </summary>
    public void BuyProductByShopID(CALMENO.ShopID eID)
    {
        BuyProductID(GetIDFromShopID(eID));
    }

    /// <summary>
    /// Maps a product id to its store-specific id by testing each known id in turn with ordinal
    /// Equals; the first match wins and an unknown id yields string.Empty. GetProductPriceTapTap
    /// uses it to turn a product id into a dictShopPrice key. A null argument throws
    /// NullReferenceException, because Equals is called on str. Example: "awakedungeonpack" fails
    /// the 14 original-group tests and matches on the 18th, returning "dm_awk_dungeon_pack".
    /// </summary>
    public string GetGoogleFromID(string str)
    {
        if (str.Equals(kIDOriginalMawangPackage))
        {
            // Every pair in this chain has to match the pair given to AddProduct in
            // InitializePurchasing; otherwise the local price lookup would read another product's
            // entry.
            return kGoogleNonCSOriginalMawangPackage;
        }
        else if (str.Equals(kIDOriginalAutoPackage))
        {
            return kGoogleNonCSAutoPackage;
        }
        else if (str.Equals(kIDOriginalMawangCompletePackage))
        {
            return kGoogleNonCSMawangCompletePackage;
        }
        else if (str.Equals(kIDOriginalMawangBoostPackage))
        {
            return kGoogleNonCSMawangBoostPackage;
        }
        else if (str.Equals(kIDOriginalMonsterPackage))
        {
            return kGoogleNonCSMonsterPackage;
        }
        else if (str.Equals(kIDOriginalMonsterFullPackage))
        {
            return kGoogleNonCSMonsterFullPackage;
        }
        else if (str.Equals(kIDOriginalRoomPackage))
        {
            return kGoogleNonCSRoomPackage;
        }
        else if (str.Equals(kIDOriginalDungeonPackage))
        {
            return kGoogleNonCSDungeonPackage;
        }
        else if (str.Equals(kIDOriginalMawangRebecca))
        {
            return kGoogleNonCSMawangRebecca;
        }
        else if (str.Equals(kIDOriginalMawangEmma))
        {
            return kGoogleNonCSMawangEmma;
        }
        else if (str.Equals(kIDOriginalMawangTania))
        {
            return kGoogleNonCSMawangTania;
        }
        else if (str.Equals(kIDOriginalMawangFloria))
        {
            return kGoogleNonCSMawangFloria;
        }
        else if (str.Equals(kIDOriginalMawangMeriel))
        {
            return kGoogleNonCSMawangMeriel;
        }
        else if (str.Equals(kIDOriginalInheritMonster))
        {
            return kGoogleNonCSInheritMonster;
        }

        else if (str.Equals(kIDAwakeMawangFullPack))
        {
            // The awake mappings start here. The order of the tests does not change any result,
            // because every product id is distinct.
            return kGoogleNonCSAwkMawangFullPackage;
        }
        else if (str.Equals(kIDAwakeRoomPack))
        {
            return kGoogleNonCSAwkRoomPackage;
        }
        else if (str.Equals(kIDAwakeEquipmentPack))
        {
            return kGoogleNonCSAwkEquipmentPackage;
        }
        else if (str.Equals(kIDAwakeDungeonPack))
        {
            return kGoogleNonCSAwkDungeonPackage;
        }
        else if (str.Equals(kIDAwakeRoomContainer))
        {
            return kGoogleNonCSAwkRoomContainer;
        }
        else if (str.Equals(kIDAwakeSkillPack))
        {
            return kGoogleNonCSAwkSkillPackage;
        }
        else if (str.Equals(kIDAwakeMawangPack))
        {
            return kGoogleNonCSAwkMawangPackage;
        }
        else if (str.Equals(kIDAwakeMonsterContainer))
        {
            return kGoogleNonCSAwkMonsterContainer;
        }

        else if (str.Equals(kIDKrMWSkinPackage))
        {
            return kGoogleNonCSKrMWSkinPackage;
        }
        else if (str.Equals(kIDJpMWSkinPackage))
        {
            return kGoogleNonCSJpMWSkinPackage;
        }
        else if (str.Equals(kIDCnMWSkinPackage))
        {
            return kGoogleNonCSCnMWSkinPackage;
        }
        else if (str.Equals(kIDBeachSkinPackage))
        {
            // The beach pack is grouped with the regional skins here but priced with the seasonal
            // skins at nPrice_21000.
            return kGoogleNonCSBeachSkinPackage;
        }

        else if (str.Equals(kIDTortureBasicPackage))
        {
            return kGoogleNonCSTortureBasicPackage;
        }
        else if (str.Equals(kIDTortureAdvancedPackage))
        {
            return kGoogleNonCSTortureAdvancedPackage;
        }
        else if (str.Equals(kIDTortureFullPackage))
        {
            return kGoogleNonCSTortureFullPackage;
        }

        else if (str.Equals(kIDHalloweenSkinPackage))
        {
            return kGoogleNonCSHalloweenSkinPackage;
        }
        else if (str.Equals(kIDWinterSkinPackage))
        {
            return kGoogleNonCSWinterSkinPackage;
        }
        else if (str.Equals(kIDLittleSkinPackage))
        {
            return kGoogleNonCSLittleSkinPackage;
        }

        else if (str.Equals(kIDAdventureBasicPackage))
        {
            return kGoogleNonCSAdventureBasicPackage;
        }
        else if (str.Equals(kIDAdventureMasterPackage))
        {
            return kGoogleNonCSAdventureMasterPackage;
        }

        // Reached when no branch matched. string.Empty is not among the dictShopPrice keys, which
        // are all the non-empty kGoogleNonCS strings, so GetProductPriceTapTap throws
        // KeyNotFoundException for such an input.
        return string.Empty;
    }

    /// <summary>
    /// Translates a UI ShopID into the product id registered with Unity IAP. There is one case per
    /// purchasable ShopID, 34 in all, and every other enum value falls through to string.Empty. The
    /// awake cases are ordered differently from the field declarations, which makes no difference
    /// in a switch.
    /// </summary>
    public string GetIDFromShopID(CALMENO.ShopID eID)
    {
        switch (eID)
        {
            case CALMENO.ShopID.eOriMawangPack:
                return kIDOriginalMawangPackage;
            case CALMENO.ShopID.eOriAutoPack:
                return kIDOriginalAutoPackage;
            // eOriMawangFullPack maps to the "complete" product. RealProcess uses the same
            // eOriMawangFullPack ShopID in its branch for kIDOriginalMawangCompletePackage, so the
            // guard and this mapping agree.
            case CALMENO.ShopID.eOriMawangFullPack:
                return kIDOriginalMawangCompletePackage;
            // eOriBoostPack is the ShopID for kIDOriginalMawangBoostPackage; RealProcess guards
            // that product with the same value.
            case CALMENO.ShopID.eOriBoostPack:
                return kIDOriginalMawangBoostPackage;
            case CALMENO.ShopID.eOriMonsterPack:
                return kIDOriginalMonsterPackage;
            case CALMENO.ShopID.eOriMonsterFullPack:
                return kIDOriginalMonsterFullPackage;
            case CALMENO.ShopID.eOriRoomPack:
                return kIDOriginalRoomPackage;
            case CALMENO.ShopID.eOriDungeonPack:
                return kIDOriginalDungeonPackage;
            case CALMENO.ShopID.eOriRebecca:
                return kIDOriginalMawangRebecca;
            case CALMENO.ShopID.eOriEmma:
                return kIDOriginalMawangEmma;
            case CALMENO.ShopID.eOriTania:
                return kIDOriginalMawangTania;
            case CALMENO.ShopID.eOriFloria:
                return kIDOriginalMawangFloria;
            case CALMENO.ShopID.eOriMeriel:
                return kIDOriginalMawangMeriel;
            case CALMENO.ShopID.eOriInheritMonster:
                return kIDOriginalInheritMonster;

            // Awake group cases. eAwkEquipPack and eAwkMonContainer are the ShopIDs for the
            // equipment pack and the monster container and match the ones RealProcess uses for
            // those products.
            case CALMENO.ShopID.eAwkMawangPack:
                return kIDAwakeMawangPack;
            case CALMENO.ShopID.eAwkMawangFullPack:
                return kIDAwakeMawangFullPack;
            case CALMENO.ShopID.eAwkEquipPack:
                return kIDAwakeEquipmentPack;
            case CALMENO.ShopID.eAwkSkillPack:
                return kIDAwakeSkillPack;
            case CALMENO.ShopID.eAwkRoomPack:
                return kIDAwakeRoomPack;
            case CALMENO.ShopID.eAwkDungeonPack:
                return kIDAwakeDungeonPack;
            case CALMENO.ShopID.eAwkMonContainer:
                return kIDAwakeMonsterContainer;
            case CALMENO.ShopID.eAwkRoomContainer:
                return kIDAwakeRoomContainer;

            case CALMENO.ShopID.eKrMWSkinPack:
                return kIDKrMWSkinPackage;
            case CALMENO.ShopID.eJpMWSkinPack:
                return kIDJpMWSkinPackage;
            case CALMENO.ShopID.eCnMWSkinPack:
                return kIDCnMWSkinPackage;

            case CALMENO.ShopID.eBeachSkinPack:
                return kIDBeachSkinPackage;

            case CALMENO.ShopID.eTortureBasicPack:
                return kIDTortureBasicPackage;
            case CALMENO.ShopID.eTortureAdvancedPack:
                return kIDTortureAdvancedPackage;
            case CALMENO.ShopID.eTortureFullPack:
                return kIDTortureFullPackage;

            case CALMENO.ShopID.eHalloweenSkinPack:
                return kIDHalloweenSkinPackage;
            case CALMENO.ShopID.eWinterSkinPack:
                return kIDWinterSkinPackage;
            case CALMENO.ShopID.eLittleSkinPack:
                return kIDLittleSkinPackage;

            case CALMENO.ShopID.eAdventureBasicPack:
                return kIDAdventureBasicPackage;
            case CALMENO.ShopID.eAdventureMasterPack:
                return kIDAdventureMasterPackage;
        }
        // Reached for any ShopID without a case. BuyProductByShopID with such a value ends in
        // BuyProductID's not-found log, because no product is registered under that id.
        return string.Empty;
    }

    /// <summary>
    /// Starts a store purchase for a product id and returns nothing. It logs one of three outcomes:
    /// not initialized, product missing or not availableToPurchase, or purchase started. The
    /// try/catch turns any exception from the lookup or from InitiatePurchase into a log line, so a
    /// failed buy never propagates to the UI caller.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // Logs definition.id, which is the product id, not the store-specific id that
                    // OnPurchaseFailed logs.
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect an asynchronous response.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            // The caller gets the same silent return as in the other failure branches; only the
            // log shows that an exception occurred.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Returns the store's localizedPriceString for the ShopID's product, a text the store formats
    /// itself, currency included. Before initialization it returns the literal "Error", which
    /// callers can tell apart from a price only by comparing text.
    /// </summary>
    public string GetProductPrice(CALMENO.ShopID eID)
    {
        if (IsInitialized())
        {
            // Chains WithID, metadata and localizedPriceString with no checks in between, so it
            // relies on the ShopID mapping to a registered product; an unmapped ShopID reaches
            // WithID with string.Empty.
            return m_StoreController.products.WithID(GetIDFromShopID(eID)).metadata.localizedPriceString;
        }
        else
        {
            return "Error";
        }
    }

    /// <summary>
    /// Local price lookup that does not use the store: the ShopID becomes a product id, then a
    /// store-specific id, then a dictShopPrice value. InitTapTapPrice must have run first, because
    /// the indexer throws KeyNotFoundException when the key is missing. Example: eTortureFullPack
    /// gives "torturefullpackage", then "dm_torture_full_pack", then nPrice_29000, which is 153.
    /// </summary>
    public int GetProductPriceTapTap(CALMENO.ShopID eID)
    {
        //return google non cs id
        return dictShopPrice[GetGoogleFromID(GetIDFromShopID(eID))];
    }

    /// <summary>
    /// Only starts Apple's restore. Restored transactions come back through ProcessPurchase, and
    /// RealProcess returns early for any ShopID that GC.CheckShopPurchase reports, so a restored
    /// pack already on record grants nothing again.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // This return comes before m_StoreExtensionProvider is read, and that reference is
            // null until OnInitialized has run.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Leaves both static references null, so IsInitialized stays false and every buy keeps logging
    /// "Not initialized" until TryInitialize or InitializePurchasing is called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called by Unity IAP for each purchase it delivers, restored ones included. Builds a
    /// CrossPlatformValidator from the GooglePlayTangle and AppleTangle data and
    /// Application.identifier, validates the receipt, and only when validation passes hands
    /// definition.id, the product id, to RealProcess with saving on. A receipt that fails
    /// validation is logged and grants nothing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Starts true and is cleared only in the IAPSecurityException handler, the only exception
        // type the catch below names.
        bool validPurchase = true;
        // Prepare the validator with the secrets prepared in the Editor.
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(
            UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
            UnityEngine.Purchasing.Security.AppleTangle.Data(),
            Application.identifier);

        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // This loop only logs. The content that gets granted is chosen from
            // args.purchasedProduct.definition.id below, not from these receipt entries.
            foreach (IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        } catch (IAPSecurityException) {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // RealProcess runs synchronously inside this callback, so its save and popup refresh
        // finish before the result is returned to the store.
        if (validPurchase) {
            // Unlock the appropriate content here.
            RealProcess(args.purchasedProduct.definition.id);
        }

        // Complete is returned on both paths. It tells Unity IAP that the transaction is finished
        // and need not be delivered again, so an invalid receipt is finished without a grant.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Grants one purchased pack by product id. Each of the 34 branches runs the same steps with
    /// its own ShopID and ValueKey: log; return at once if GC.CheckShopPurchase reports the ShopID;
    /// call GC.AddShopPurchase, then GC.BuyRebirthStore with count 1; load the pack data from
    /// BData; unlock each detail entry whose nMax exceeds GC.GetRebirthStoreTotalBuyCnt; show
    /// message UI0272 with the pack name. After a matched branch it saves when bSave is true and
    /// refreshes an open PopupRebirthStore; the early returns skip both.
    /// </summary>
    public void RealProcess(string strID, bool bSave = true)
    {
        // Ordinal comparison, an exact and case-sensitive match against the id given to
        // AddProduct, which is what definition.id carries. This first branch, eOriMawangPack, has
        // local price nPrice_11000, which is 60.
        if (string.Equals(strID, kIDOriginalMawangPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            // A ShopID that this check already reports ends the method here, so the same purchase
            // delivered again, for example by an Apple restore, grants nothing, is not saved and
            // does not refresh the popup.
            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriMawangPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            // Runs before the unlock steps, so the ShopID has already been passed to
            // GC.AddShopPurchase even if a later step throws.
            GC.AddShopPurchase(CALMENO.ShopID.eOriMawangPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriMawangPack;
            // Always passes a count of 1, however many entries the pack contains.
            GC.BuyRebirthStore(eItemID, 1);

            // The pack data is looked up with the same ValueKey that was passed to
            // BuyRebirthStore; its listDetail drives the loop below and its strName fills the
            // message.
            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            // Walks listDetail in order. An empty list unlocks nothing but still shows the
            // message, saves and refreshes the popup.
            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                // Strict greater-than: an entry with nMax 3 and a total buy count of 3 is skipped,
                // while one with a count of 2 is unlocked.
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    // The third argument is true only for the last index; with 4 entries only i ==
                    // 3 passes true. If the nMax test skips that last entry, no call in this
                    // purchase passes true. The fourth argument is always false here.
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            // Reads UI0272 from BData and replaces its [V1] placeholder with the pack's strName;
            // string.Replace swaps every occurrence, not only the first.
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalAutoPackage, StringComparison.Ordinal))
        {
            // Reached for "originalautopackage", which GetIDFromShopID returns for eOriAutoPack.
            // The guard, AddShopPurchase and the ValueKey all use eOriAutoPack, and the local
            // price is nPrice_22000, which is 118.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriAutoPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriAutoPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriAutoPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangCompletePackage, StringComparison.Ordinal))
        {
            // The complete package is guarded and granted under the eOriMawangFullPack names, not
            // under a "complete" name, matching its case in GetIDFromShopID; local price
            // nPrice_33000, which is 178.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriMawangFullPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriMawangFullPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriMawangFullPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangBoostPackage, StringComparison.Ordinal))
        {
            // The boost package uses eOriBoostPack for both the ShopID and the ValueKey; its store
            // id is dm_mw_boost_package and its local price is 60.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriBoostPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriBoostPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriBoostPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMonsterPackage, StringComparison.Ordinal))
        {
            // The monster package's store id is dm_ori_fusion_package, but the grant here uses
            // eOriMonsterPack, so the store-side name plays no part in what is unlocked.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriMonsterPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriMonsterPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriMonsterPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMonsterFullPackage, StringComparison.Ordinal))
        {
            // The monster full package pairs with dm_ori_inherit_monster_package on the store side
            // and eOriMonsterFullPack here; it is a different product from the inherit-monster
            // branch further down.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriMonsterFullPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriMonsterFullPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriMonsterFullPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalRoomPackage, StringComparison.Ordinal))
        {
            // Original room package: ShopID and ValueKey eOriRoomPack, store id
            // dm_ori_specialroom_package, local price 60.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriRoomPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriRoomPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriRoomPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalDungeonPackage, StringComparison.Ordinal))
        {
            // Original dungeon package: ShopID and ValueKey eOriDungeonPack, local price 118. The
            // original-group dungeon pack costs less than the awake one, which is priced at 178.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriDungeonPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriDungeonPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriDungeonPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangRebecca, StringComparison.Ordinal))
        {
            // First of the five single-character branches. Each one runs the full pack loop over
            // its own pack data, which may hold a single detail entry.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriRebecca))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriRebecca);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriRebecca;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangEmma, StringComparison.Ordinal))
        {
            // Character branch for eOriEmma. The structure is identical to the branches above, and
            // only the ShopID and ValueKey names change.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriEmma))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriEmma);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriEmma;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangTania, StringComparison.Ordinal))
        {
            // Character branch for eOriTania. It has a guard of its own, so owning other character
            // packs does not block it.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriTania))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriTania);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriTania;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangFloria, StringComparison.Ordinal))
        {
            // Character branch for eOriFloria; its local price is nPrice_3900, which is 18, like
            // the other four.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriFloria))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriFloria);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriFloria;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalMawangMeriel, StringComparison.Ordinal))
        {
            // Character branch for eOriMeriel, the last of the five that share the dm_ori_mw
            // prefix on the store side.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriMeriel))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriMeriel);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriMeriel;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDOriginalInheritMonster, StringComparison.Ordinal))
        {
            // The inherit-monster product uses eOriInheritMonster and store id
            // dm_ori_inherit_monster; its local price, 30, is the only use of nPrice_5900.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eOriInheritMonster))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eOriInheritMonster);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eOriInheritMonster;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeMawangFullPack, StringComparison.Ordinal))
        {
            // First awake branch. eAwkMawangFullPack is a separate ShopID from the original
            // group's eOriMawangFullPack, so owning one does not block the other.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkMawangFullPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkMawangFullPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkMawangFullPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeRoomPack, StringComparison.Ordinal))
        {
            // Awake room pack: ShopID and ValueKey eAwkRoomPack, store id dm_awk_room_pack, local
            // price 118.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkRoomPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkRoomPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkRoomPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeEquipmentPack, StringComparison.Ordinal))
        {
            // The equipment pack's enum names are shortened to eAwkEquipPack, matching the case in
            // GetIDFromShopID rather than the product id "awakeequipmentpack".
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkEquipPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkEquipPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkEquipPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeDungeonPack, StringComparison.Ordinal))
        {
            // Awake dungeon pack, local price 178, the example traced through GetGoogleFromID
            // above.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkDungeonPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkDungeonPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkDungeonPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeRoomContainer, StringComparison.Ordinal))
        {
            // The room container is priced at 60 and granted like any pack, through its
            // eAwkRoomContainer pack data.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkRoomContainer))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkRoomContainer);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkRoomContainer;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeSkillPack, StringComparison.Ordinal))
        {
            // Awake skill pack: ShopID and ValueKey eAwkSkillPack, store id dm_awk_skill_pack,
            // local price 118.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkSkillPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkSkillPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkSkillPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeMawangPack, StringComparison.Ordinal))
        {
            // Awake mawang pack: a separate ShopID from eAwkMawangFullPack, so buying both grants
            // both.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkMawangPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkMawangPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkMawangPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAwakeMonsterContainer, StringComparison.Ordinal))
        {
            // The monster container uses the shortened eAwkMonContainer names; its store id is
            // dm_awk_mon_container and its local price 60.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAwkMonContainer))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAwkMonContainer);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAwkMonContainer;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDKrMWSkinPackage, StringComparison.Ordinal))
        {
            // First regional skin branch, eKrMWSkinPack. Each regional skin pack is guarded on its
            // own, and all three are priced at 118.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eKrMWSkinPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eKrMWSkinPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eKrMWSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDJpMWSkinPackage, StringComparison.Ordinal))
        {
            // Regional skin branch for eJpMWSkinPack; its store id spells "mw_skin", while the
            // first regional pack's id uses "mwskin".
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eJpMWSkinPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eJpMWSkinPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eJpMWSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDCnMWSkinPackage, StringComparison.Ordinal))
        {
            // Regional skin branch for eCnMWSkinPack, the last of the three that share
            // nPrice_22000.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eCnMWSkinPack))
            {
                Debug.Log("Already Have" + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eCnMWSkinPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eCnMWSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDBeachSkinPackage, StringComparison.Ordinal))
        {
            // Beach skin pack: ShopID and ValueKey eBeachSkinPack, local price 113. From here on
            // the already-owned log text has a space before the id.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eBeachSkinPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eBeachSkinPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eBeachSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDTortureBasicPackage, StringComparison.Ordinal))
        {
            // The basic torture tier grants only its own pack data; the advanced and full tiers
            // are separate branches with their own ShopIDs.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eTortureBasicPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eTortureBasicPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eTortureBasicPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDTortureAdvancedPackage, StringComparison.Ordinal))
        {
            // The advanced torture tier, local price 98, is guarded by eTortureAdvancedPack alone,
            // so owning the basic tier does not block it.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eTortureAdvancedPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eTortureAdvancedPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eTortureAdvancedPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDTortureFullPackage, StringComparison.Ordinal))
        {
            // The full torture tier, local price 153, is guarded by eTortureFullPack and does not
            // depend on whether the lower tiers are owned.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eTortureFullPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eTortureFullPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eTortureFullPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);

        }
        else if (string.Equals(strID, kIDHalloweenSkinPackage, StringComparison.Ordinal))
        {
            // The Halloween skin branch matches the product id text held in
            // kIDHalloweenSkinPackage, so it depends on that field's exact value and not on the
            // identifier name.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eHalloweenSkinPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eHalloweenSkinPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eHalloweenSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDWinterSkinPackage, StringComparison.Ordinal))
        {
            // Winter skin pack: ShopID and ValueKey eWinterSkinPack, store id dm_winter_skin_pack,
            // local price 113.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eWinterSkinPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eWinterSkinPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eWinterSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDLittleSkinPackage, StringComparison.Ordinal))
        {
            // The little skin pack has the longest store id, dm_my_little_darklords_skin_pack;
            // here it is granted under eLittleSkinPack.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eLittleSkinPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eLittleSkinPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eLittleSkinPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAdventureBasicPackage, StringComparison.Ordinal))
        {
            // Adventure basic pack: ShopID and ValueKey eAdventureBasicPack, local price 168.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));

            if (GC.CheckShopPurchase(CALMENO.ShopID.eAdventureBasicPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAdventureBasicPack);

            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAdventureBasicPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else if (string.Equals(strID, kIDAdventureMasterPackage, StringComparison.Ordinal))
        {
            // Last product branch. The adventure master pack has the highest local price, 283, and
            // is guarded separately from the basic pack.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(CALMENO.ShopID.eAdventureMasterPack))
            {
                Debug.Log("Already Have " + strID);
                return;
            }
            GC.AddShopPurchase(CALMENO.ShopID.eAdventureMasterPack);
            
            CALMENO.ValueKey eItemID = CALMENO.ValueKey.eAdventureMasterPack;
            GC.BuyRebirthStore(eItemID, 1);

            CALMENO.RebirthStorePackData packData = BData.GetRebirthStorePackData(eItemID);

            for (int i = 0; i < packData.listDetail.Count; ++i)
            {
                if (BData.GetRebirthStore(packData.listDetail[i]).nMax > GC.GetRebirthStoreTotalBuyCnt(packData.listDetail[i]))
                {
                    GC.UnlockRebirthStoreItem(eItemID, packData.listDetail[i], i == (packData.listDetail.Count - 1), false);
                }
            }

            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", packData.strName), true);
        }
        else
        {
            // An unknown id is logged and returns before the save and the popup refresh, so it
            // changes no state here; ProcessPurchase still returns Complete for it.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", strID));
            return;
        }

        // The save runs once, after whichever branch matched. ProcessPurchase and
        // TAPTAPRealProcess both use the default of true; passing false leaves saving to the
        // caller.
        if (bSave)
        {
            SaveManager.PlayerDataSave();
        }

        // Unity's == treats a destroyed PopupRebirthStore as null too, so a popup that has been
        // closed and destroyed is skipped.
        if (PopupRebirthStore.single != null)
        {
            // bPurchased is set before RefreshList, so the refresh already runs with the flag
            // true.
            PopupRebirthStore.single.bPurchased = true;
            PopupRebirthStore.single.RefreshList();
        }
    }

    /// <summary>
    /// Called by Unity IAP when a purchase that was started does not complete. It only logs the
    /// store-specific id and the reason; it grants nothing and calls neither GC nor the popup.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                    product.definition.storeSpecificId, failureReason));
    }
    /// <summary>
    /// Grants by product id without the store: there is no receipt validation, and saving is on by
    /// default. The argument must be a product id such as "awakeroompack", not a store-specific id,
    /// or RealProcess falls into its unrecognized branch.
    /// </summary>
    public void TAPTAPRealProcess(string strID)
    {
        RealProcess(strID);
    }


    #endregion
}
