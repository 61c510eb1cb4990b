using UnityEngine;

public class EX2D_AlphaAnimation : MonoBehaviour
{
	private exSprite mSprite = null;
	public Color mColor;

	public void Start()
	{
		this.mSprite = base.GetComponent<exSprite>();
	}
	// Update is called once per frame
	public void Update ()
	{
		this.mSprite.color = this.mColor;
	}
}
