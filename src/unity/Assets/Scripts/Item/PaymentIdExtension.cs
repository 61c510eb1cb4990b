/*
 * Looks up, for a PaymentId, a sprite name and two Common_msg ids, one for the item name and one
 * for its description, in three fixed dictionaries. Each table lists the same twelve ids, from
 * LIFE to GREEN_P.
 */
using Message;
using System.Collections.Generic;

public static class PaymentIdExtension
{
    /// <summary>
    /// The _P ids reuse their colour's sprite, so YELLOW and YELLOW_P both give "ybraker"; only
    /// NAME_IDS and DESCRIPTION_IDS tell them apart.
    /// </summary>
    private static readonly Dictionary<PaymentId, string> SPRITE_NAMES = new Dictionary<PaymentId, string> {
        { PaymentId.LIFE, "life" },
        { PaymentId.UNLOCK, "unlock" },
        { PaymentId.TIME, "jikuseki3" },
        { PaymentId.BULLET, "battery3" },
        { PaymentId.SLOW, "bomb" },
        { PaymentId.LASER, "laser" },
        { PaymentId.YELLOW, "ybraker" },
        { PaymentId.RED, "rbraker" },
        { PaymentId.GREEN, "gbraker" },
        { PaymentId.YELLOW_P, "ybraker" },
        { PaymentId.RED_P, "rbraker" },
        { PaymentId.GREEN_P, "gbraker" },
    };

    private static readonly Dictionary<PaymentId, Common_msg> NAME_IDS = new Dictionary<PaymentId, Common_msg> {
        { PaymentId.LIFE, Common_msg.ITEM_LIFE_FULL_RECOVER },
        { PaymentId.UNLOCK, Common_msg.ITEM_WORLD_UNLOCK },
        { PaymentId.TIME, Common_msg.ITEM_STONE },
        { PaymentId.BULLET, Common_msg.ITEM_BATTERY_PACK },
        { PaymentId.SLOW, Common_msg.ITEM_SLOW },
        { PaymentId.LASER, Common_msg.ITEM_IR_LASER },
        { PaymentId.YELLOW, Common_msg.ITEM_YELLOW_BREAKER },
        { PaymentId.RED, Common_msg.ITEM_RED_BREAKER },
        { PaymentId.GREEN, Common_msg.ITEM_GREEN_BREAKER },
        { PaymentId.YELLOW_P, Common_msg.ITEM_YELLOW_PACK },
        { PaymentId.RED_P, Common_msg.ITEM_RED_PACK },
        { PaymentId.GREEN_P, Common_msg.ITEM_GREEN_PACK },
    };

    /// <summary>
    /// Entries line up with NAME_IDS key for key, each description id pairing with the name id of
    /// the same PaymentId.
    /// </summary>
    private static readonly Dictionary<PaymentId, Common_msg> DESCRIPTION_IDS = new Dictionary<PaymentId, Common_msg> {
        { PaymentId.LIFE, Common_msg.ITEM_LIFE_FULL_RECOVER_DESCRIPTION },
        { PaymentId.UNLOCK, Common_msg.ITEM_WORLD_UNLOCK_DESCRIPTION },
        { PaymentId.TIME, Common_msg.ITEM_STONE_DESCRIPTION },
        { PaymentId.BULLET, Common_msg.ITEM_BATTERY_PACK_DESCRIPTION },
        { PaymentId.SLOW, Common_msg.ITEM_SLOW_DESCRIPTION },
        { PaymentId.LASER, Common_msg.ITEM_IR_LASER_DESCRIPTION },
        { PaymentId.YELLOW, Common_msg.ITEM_YELLOW_BREAKER_DESCRIPTION },
        { PaymentId.RED, Common_msg.ITEM_RED_BREAKER_DESCRIPTION },
        { PaymentId.GREEN, Common_msg.ITEM_GREEN_BREAKER_DESCRIPTION },
        { PaymentId.YELLOW_P, Common_msg.ITEM_YELLOW_PACK_DESCRIPTION },
        { PaymentId.RED_P, Common_msg.ITEM_RED_PACK_DESCRIPTION },
        { PaymentId.GREEN_P, Common_msg.ITEM_GREEN_PACK_DESCRIPTION },
    };

    /// <summary>
    /// An id absent from a table makes the indexer throw KeyNotFoundException, so a new PaymentId
    /// must be added to all three tables.
    /// </summary>
    public static string ToSpriteName(this PaymentId id) {
        return SPRITE_NAMES[id];
    }

    public static Common_msg ToNameId(this PaymentId id) {
        return NAME_IDS[id];
    }

    public static Common_msg ToDescriptionId(this PaymentId id) {
        return DESCRIPTION_IDS[id];
    }
}
