/*
 * Turns a present's incentive type into the common message ID for its text, using an extension
 * method that looks the type up in a fixed four-entry table.
 */
using UnityEngine;
using ServerAPI;
using System.Collections.Generic;
using Message;
using Layout.ChangeResolutionSupport;

/// <summary>
/// プレゼントの報酬タイプの拡張メソッド
/// </summary>
public static class IncentiveTypeExtension
{

  //各報酬タイプに対するメッセージIDのマップ
  private static readonly Dictionary<PresentModel.IncentiveType, Message.Common_msg> TEXT_IDS = new Dictionary<PresentModel.IncentiveType, Common_msg> {
    { PresentModel.IncentiveType.RECOMPENSE, Message.Common_msg.PRESENT_RECOMPENSE },
    { PresentModel.IncentiveType.INVITE, Message.Common_msg.PRESENT_INVITE },
    { PresentModel.IncentiveType.INVITED, Message.Common_msg.PRESENT_INVITED },
    { PresentModel.IncentiveType.TUTORIAL, Message.Common_msg.STAGE_TUTORIAL_ITEMBOUNUS },
  };

  /// <summary>
  /// プレゼントのメッセージに使用される文言（現状はIDを返しているだけ）を返す
  /// </summary>
  public static Message.Common_msg ToTextId(this PresentModel.IncentiveType type)
  {
    // Any type missing from the table, which is any type other than the four listed, falls back to
    // this generic present message.
    var id = Message.Common_msg.PRESENT_PRESENT;
    // Checking the key first means an unmapped type returns the fallback instead of throwing.
    if (TEXT_IDS.ContainsKey(type)) {
      id = TEXT_IDS[type];
    }
    return id;
  }
}
