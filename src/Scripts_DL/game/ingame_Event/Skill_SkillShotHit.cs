/*
 * Handles a skill shot's trigger collisions with blocks. Each entering collider goes to HitBlock,
 * which reads the block's type from its BlockInfo. From that type it decides whether to break the
 * block, run the shot's own follow-up action, or destroy the shot. Breaking forwards the hit to
 * any BlockAction and MoveBlock on the block. The follow-up asks the shared SkillController for a
 * flash, blast or cross-blade effect at the block's position and then destroys the shot. For other
 * types the shot is left in place by this component.
 */
using UnityEngine;

public class Skill_SkillShotHit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    // OnTriggerEnter function will trigger when another collider enters this collider
    void OnTriggerEnter(Collider other)
    {
        // Every trigger entry goes straight into the type check, with no filtering by layer or tag
        // here.
        HitBlock(other.gameObject);

    }

    /****************************************************************************************************************/
    // ブロック破壊
    /****************************************************************************************************************/
    private void BreakBlock(GameObject _obj)
    {
        // The two checks are independent, so a block carrying both BlockAction and MoveBlock gets
        // SkillShotClash through each of them.
        if (_obj.gameObject.GetComponent<BlockAction>()) { _obj.gameObject.GetComponent<BlockAction>().SkillShotClash(); }
        if (_obj.gameObject.GetComponent<MoveBlock>()) { _obj.gameObject.GetComponent<MoveBlock>().SkillShotClash(); }
    }

    /****************************************************************************************************************/
    // 光弾の当たり判定処理
    /****************************************************************************************************************/
    private void HitBlock(GameObject _obj)
    {
        // Stays 0 when the collider has no BlockInfo, and that 0 is then compared against the same
        // list of types.
        int hit_block_type = 0;

        // 当たったブロックの種類のチェック
        if (_obj.gameObject.GetComponent<BlockInfo>()) { hit_block_type = _obj.GetComponent<BlockInfo>().getBlockType(); }

        // The four coloured target types share one path: first break the block, then let the
        // shot's own type decide whether it bursts and disappears.
        if (hit_block_type == (int)GameBase.BlockType.NORMAL_TARGET_BLUE) // 普通の床
        {
            BreakBlock(_obj);
            BreakAction(_obj);
        }
        else if (hit_block_type == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE) // ゴール
        {
        }
        else if (hit_block_type == (int)GameBase.BlockType.NORMAL_TARGET_YELLOW) // 箱
        {
            BreakBlock(_obj);
            BreakAction(_obj);
        }
        else if (hit_block_type == (int)GameBase.BlockType.NORMAL_TARGET_RED) // クリスタル
        {
            BreakBlock(_obj);
            BreakAction(_obj);
        }
        else if (hit_block_type == (int)GameBase.BlockType.NORMAL_TARGET_GREEN) // ポータル
        {
            BreakBlock(_obj);
            BreakAction(_obj);
        }
        else if (hit_block_type == (int)GameBase.BlockType.ITEM_WITHTARGET) // ダイヤ
        {
        }
        else if (hit_block_type == (int)GameBase.BlockType.ITEM_NONE) // 棘のブロック
        {
            // ITEM_NONE blocks remove the shot without breaking anything or requesting an effect.
            Destroy(this.gameObject);
        }
        else if (hit_block_type == (int)GameBase.BlockType.OBSTACLE_NOCOLID) // キャラクタ当たり判定
        {
        }
        else if (hit_block_type > 1000 && hit_block_type < 1009) // ブロック反射
        {
            // Types 1001 to 1008 are not broken; the shot only gets its follow-up action.
            // Skill_VRay treats the same range as reflectors.
            BreakAction(_obj);
        }
    }

    /****************************************************************************************************************/
    // ブロックアクション時の処理
    /****************************************************************************************************************/
    private void BreakAction(GameObject _obj)
    {
        // The shot type is read from a Skill_BlockAction on this same object, which must be
        // present, and the lookup is repeated in each branch.
        if (this.gameObject.GetComponent<Skill_BlockAction>().getBlockShotType() == Skill_BlockAction.BlockShotType.FLASH)
        {
            // Effects are placed at the struck block's transform position, not at the contact
            // point, and the shot is destroyed only after the effect is requested.
            Singleton<SkillController>.GetInstance().FlashShotBlast(_obj.transform.position);
            Destroy(this.gameObject);
        }
        else if (this.gameObject.GetComponent<Skill_BlockAction>().getBlockShotType() == Skill_BlockAction.BlockShotType.BLAST)
        {
            Singleton<SkillController>.GetInstance().BlastShotBlast(_obj.transform.position);
            Destroy(this.gameObject);
        }
        else if (this.gameObject.GetComponent<Skill_BlockAction>().getBlockShotType() == Skill_BlockAction.BlockShotType.CROSS_BRADE)
        {
            // Cross-blade shots only burst on blocks at x of -128 or more. For a block at x = -200
            // nothing happens, and the shot survives this hit.
            if (_obj.transform.position.x >= -128f)
            {
                Singleton<SkillController>.GetInstance().CrossBradeBlast(_obj.transform.position);
                Destroy(this.gameObject);
            }
        }
    }
}
