/*
 * Moves a spawned block object every unpaused frame. Each frame it adds a fixed drift, a growing
 * gravity term and a bobbing offset, and it destroys the object after a set time. Init starts the
 * motion; AddGravity and AddFuwaFuwa set extra terms.
 */
using UnityEngine;
using System.Collections;

public class Skill_BlockAction : MonoBehaviour {

	public enum BlockShotType {
		NORMAL,
		BLAST,
        FLASH,
        CROSS_BRADE
	};

	float Xforce;
	float Yforce;
	float DestroyTime;
    float DestroyCounter;
	BlockShotType ShotType;
    float gravityVal;
    float FuwaVal;
    float fuwafuwa;
    bool IsFuwaDown;
    
    public BlockShotType getBlockShotType(){
        return ShotType;                         
    }
    #region UNITY_FUNCTION

    void Start () {
		
	}
	
	void Update () {
		
	}

    #endregion	

    /// <summary>
    /// _DestroyTime is counted in unpaused seconds, and a value of 0 destroys the object after its
    /// first moving frame.
    /// </summary>
    public void Init(float _Xforce = 0, float _Yforce = 0 ,float _DestroyTime = 0 , BlockShotType _type = BlockShotType.NORMAL)
	{
        Xforce = _Xforce;
        Yforce = _Yforce;        
        DestroyTime = _DestroyTime;
        ShotType = _type;
                                
		StartCoroutine ("Move");
	}

    public void AddGravity(float _GY){                
        gravityVal = _GY;
    }

    public void AddFuwaFuwa(float _FY)
    {
        FuwaVal = Mathf.Abs(_FY);
        if( _FY < 0)
            IsFuwaDown = true;
        else
            IsFuwaDown = false;
    }

	IEnumerator Move()
	{
		bool IsMove = true;			            

		while (IsMove == true) 
		{
            if (Singleton<GameBase>.GetInstance().getIsGamePause() == false && Singleton<GameBase>.GetInstance().getIsMenuItem() == true)
            {
				Vector3 p = gameObject.transform.position;

                // Gravity compounds by 10% each frame, so 0.01 becomes 0.011 and then 0.0121. A
                // value of 0 stays 0.
                gravityVal *= 1.1f;

                // The bobbing offset steps by FuwaVal between -6 and +6 times FuwaVal. A positive
                // AddFuwaFuwa argument makes it fall first.
                if (IsFuwaDown == false)
                {
                    fuwafuwa -= FuwaVal;
                    if (fuwafuwa < -FuwaVal * 6)
                    {
                        fuwafuwa = -FuwaVal * 6;
                        IsFuwaDown = true;
                    }
                }else{
                    fuwafuwa += FuwaVal;
                    if (fuwafuwa > FuwaVal * 6)
                    {
                        fuwafuwa = FuwaVal * 6;
                        IsFuwaDown = false;
                    }
                }

                Debug.Log("fuwafuwa : " + fuwafuwa);

				gameObject.transform.position = new Vector3 (p.x + Xforce, p.y + Yforce + gravityVal + fuwafuwa , p.z);

				DestroyCounter += Time.deltaTime;
				if (DestroyCounter >= DestroyTime) {
                    IsMove = false;
				}
			}

			yield return null;
		}

		Destroy (gameObject);
	}
}
