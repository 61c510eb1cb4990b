/*
 * Dresses a stage base with the texture and the optional decorative parts that GameBase selects.
 * Init must run after the public object and sprite references are assigned. It reads the texture
 * ID and applies it to the top and bottom renderers, then reads the parts ID and spawns parts at
 * the top and bottom anchors.
 */
using UnityEngine;

public class StageBase : MonoBehaviour {

	// ResourcesロードDir.
	private const string	MATERIAL_DIR	= "Prefabs/Game/stagebase/_material/StageBase_";
	private const string	TEXTURE_DIR		= "Prefabs/Game/stagebase/_texture/tex_";
	private const string	PARTS_DIR		= "Prefabs/Game/stagebase/_parts/parts_";

	public exSprite EXSP_LEFT_TOP = null;
	public exSprite EXSP_LEFT_BOTTOM = null;

	public GameObject TopObj;
	public GameObject BottomObj;
	private int textureID = 1;
	private int partsID = 0;
	public GameObject PARTS_POS_TOP = null;
	public GameObject PARTS_POS_BOTTOM = null;
	 public int setSpriteNumber;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Init() {
		textureID = Singleton<GameBase>.GetInstance().getStageBaseID();
		SetSpriteImage(0);

		partsID = Singleton<GameBase>.GetInstance().getStageBasePartsID();
		SetParts();
	}

	private void SetParts() {
		// A parts ID of 0 means no parts are spawned.
		if(partsID != 0) {
			
			GameObject objsrc = (GameObject)Resources.Load(PARTS_DIR + partsID.ToString());
			GameObject obj = (GameObject)Instantiate(objsrc);
			obj.transform.parent = this.gameObject.transform;
			obj.transform.position = PARTS_POS_TOP.transform.position;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.name = objsrc.name;
			// The top copy stays hidden outside missions, while the bottom copy is always active.
			if(!Singleton<GameBase>.GetInstance().getIsMission()) {
				obj.SetActive(false);
			}

			GameObject objb = (GameObject)Instantiate(objsrc);
			objb.transform.parent = this.gameObject.transform;
			objb.transform.position = PARTS_POS_BOTTOM.transform.position;
			objb.transform.localScale = new Vector3(1,1,1);
			objb.name = objsrc.name;
		}
	}

	public void EnableChange(bool _IsEnable) {
		this.gameObject.SetActive(_IsEnable);
	}

	private void SetSpriteImage(int _spriteId) {
		// Non-positive IDs fall back to texture 1, so an ID of 0 loads the tex_1 resource.
		if (textureID<=0) {
			textureID = 1;
		}
		
		Texture tex_obj = (Texture)Resources.Load(TEXTURE_DIR + textureID.ToString());

		// Only the first material of each renderer gets the texture.
		TopObj.renderer.materials[0].SetTexture("_MainTex",tex_obj);
		BottomObj.renderer.materials[0].SetTexture("_MainTex",tex_obj);

		EXSP_LEFT_TOP.Commit();
		EXSP_LEFT_BOTTOM.Commit();

	}

}
