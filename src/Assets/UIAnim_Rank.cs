/*
 * Finds the Menu_StageInfo above this object at Start and can light its rank stars; StartAnimation
 * just defers to the base UIAnim.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnim_Rank : UIAnim {
    public GameObject prefabObj;
    public List<exSprite> star;
    private Menu_StageInfo menu;

    /// <summary>
    /// Walks up one parent per call; if there is no Menu_StageInfo up to the root, p becomes null
    /// and the lookup throws.
    /// </summary>
    Menu_StageInfo GetMenu( Transform p){
        Menu_StageInfo tmp_Stage = p.gameObject.GetComponent<Menu_StageInfo>();
        if( tmp_Stage == null){
            return GetMenu( p.parent);
        }else{
            return tmp_Stage;
        }
    }

    void Start () {
        menu = GetMenu( transform.parent);
    }

    public override void StartAnimation() {
        base.StartAnimation();
    }

    private void SpawnRankStar() {	
        foreach( exSprite tmp_Star in star){
            tmp_Star.enabled = false;
        }

        int starMax = menu.StageModeParam.star;
        // Enables the first star entries, e.g. a value of 2 enables star[0] and star[1].
        for( int i=0;i<starMax;i ++) {	
            star[i].enabled = true;
        }
    }
}
