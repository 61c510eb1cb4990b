/*
 * Extension methods map an ItemId to its sprite name, name and description message IDs, payment ID
 * and weapon type, using static lookup tables. Each FREE_ variant maps to the same values as its
 * paid counterpart. ToSpriteName falls back to a default for unlisted IDs. The other four methods
 * index their tables directly, so an ID missing from a table throws KeyNotFoundException.
 */
using Message;
using System.Collections.Generic;

public static class ItemIdExtension
{
    /// <summary>
    /// This is the only table that lists STONE_3 and BATTERY_3. Those two IDs get sprite names but
    /// throw in every other conversion.
    /// </summary>
    private static readonly Dictionary<ItemId, string> SPRITE_ITEM_NAMES = new Dictionary<ItemId, string> {
        { ItemId.SLOW, "bomb" },
        { ItemId.LASER, "laser" },
        { ItemId.YELLOW, "ybraker" },
        { ItemId.RED, "rbraker" },
        { ItemId.GREEN, "gbraker" },
        { ItemId.STONE_3, "jikuseki3" },
        { ItemId.BATTERY_3, "battery3" },
        { ItemId.FREE_SLOW, "bomb" },
        { ItemId.FREE_LASER, "laser" },
        { ItemId.FREE_YELLOW, "ybraker" },
        { ItemId.FREE_RED, "rbraker" },
        { ItemId.FREE_GREEN, "gbraker" },
    };

    /// <summary>
    /// NAME_IDS and DESCRIPTION_IDS are public. They cover the same ten IDs as the payment and
    /// weapon tables.
    /// </summary>
    public static readonly Dictionary<ItemId, Common_msg> NAME_IDS = new Dictionary<ItemId, Common_msg> {
        { ItemId.SLOW, Common_msg.ITEM_SLOW },
        { ItemId.LASER, Common_msg.ITEM_IR_LASER },
        { ItemId.YELLOW, Common_msg.ITEM_YELLOW_BREAKER },
        { ItemId.RED, Common_msg.ITEM_RED_BREAKER },
        { ItemId.GREEN, Common_msg.ITEM_GREEN_BREAKER },
        { ItemId.FREE_SLOW, Common_msg.ITEM_SLOW },
        { ItemId.FREE_LASER, Common_msg.ITEM_IR_LASER },
        { ItemId.FREE_YELLOW, Common_msg.ITEM_YELLOW_BREAKER },
        { ItemId.FREE_RED, Common_msg.ITEM_RED_BREAKER },
        { ItemId.FREE_GREEN, Common_msg.ITEM_GREEN_BREAKER },
    };

    public static readonly Dictionary<ItemId, Common_msg> DESCRIPTION_IDS = new Dictionary<ItemId, Common_msg> {
        { ItemId.SLOW, Common_msg.ITEM_SLOW_DESCRIPTION },
        { ItemId.LASER, Common_msg.ITEM_IR_LASER_DESCRIPTION },
        { ItemId.YELLOW, Common_msg.ITEM_YELLOW_BREAKER_DESCRIPTION },
        { ItemId.RED, Common_msg.ITEM_RED_BREAKER_DESCRIPTION },
        { ItemId.GREEN, Common_msg.ITEM_GREEN_BREAKER_DESCRIPTION },
        { ItemId.FREE_SLOW, Common_msg.ITEM_SLOW_DESCRIPTION },
        { ItemId.FREE_LASER, Common_msg.ITEM_IR_LASER_DESCRIPTION },
        { ItemId.FREE_YELLOW, Common_msg.ITEM_YELLOW_BREAKER_DESCRIPTION },
        { ItemId.FREE_RED, Common_msg.ITEM_RED_BREAKER_DESCRIPTION },
        { ItemId.FREE_GREEN, Common_msg.ITEM_GREEN_BREAKER_DESCRIPTION },
    };

    /// <summary>
    /// Both SLOW and FREE_SLOW map to PaymentId.SLOW, and likewise for each colour. A free item
    /// therefore resolves to the same payment entry as the paid one.
    /// </summary>
    private static readonly Dictionary<ItemId, PaymentId> PAYMEND_IDS = new Dictionary<ItemId, PaymentId> {
        { ItemId.SLOW, PaymentId.SLOW },
        { ItemId.LASER, PaymentId.LASER },
        { ItemId.YELLOW, PaymentId.YELLOW },
        { ItemId.RED, PaymentId.RED },
        { ItemId.GREEN, PaymentId.GREEN },
        { ItemId.FREE_SLOW, PaymentId.SLOW },
        { ItemId.FREE_LASER, PaymentId.LASER },
        { ItemId.FREE_YELLOW, PaymentId.YELLOW },
        { ItemId.FREE_RED, PaymentId.RED },
        { ItemId.FREE_GREEN, PaymentId.GREEN },
    };
    
    
    private static readonly Dictionary<ItemId, WeaponType> WEAPON_TYPES = new Dictionary<ItemId, WeaponType> {
        { ItemId.SLOW, WeaponType.SLOW_BOMB },
        { ItemId.LASER, WeaponType.HINT_LASER },
        { ItemId.YELLOW, WeaponType.YELLOW_BREAK },
        { ItemId.RED, WeaponType.RED_BREAK },
        { ItemId.GREEN, WeaponType.GREEN_BREAK },
        { ItemId.FREE_SLOW, WeaponType.SLOW_BOMB },
        { ItemId.FREE_LASER, WeaponType.HINT_LASER },
        { ItemId.FREE_YELLOW, WeaponType.YELLOW_BREAK },
        { ItemId.FREE_RED, WeaponType.RED_BREAK },
        { ItemId.FREE_GREEN, WeaponType.GREEN_BREAK },
    };

    /// <summary>
    /// For example, STONE_3 gives "jikuseki3", while any ID absent from SPRITE_ITEM_NAMES gives
    /// "present" instead of throwing.
    /// </summary>
    public static string ToSpriteName(this ItemId id) {
        string name = "present";
        if (SPRITE_ITEM_NAMES.ContainsKey(id)) {
            name = SPRITE_ITEM_NAMES[id];
        }

        return name;
    }

    /// <summary>
    /// There is no fallback here. ToNameId(ItemId.STONE_3) throws KeyNotFoundException, and so do
    /// the two methods below it.
    /// </summary>
    public static Common_msg ToNameId(this ItemId id) {
        return NAME_IDS[id];
    }

    public static Common_msg ToDescriptionId(this ItemId id) {
        return DESCRIPTION_IDS[id];
    }

    public static PaymentId ToPaymentId(this ItemId id) {
        return PAYMEND_IDS[id];
    }

    public static WeaponType ToWeaponType(this ItemId id) {
        return WEAPON_TYPES[id];
    }
}
