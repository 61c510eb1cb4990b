/*
 * Refresh stores uid and requests its picture. The texture is applied only if this component and
 * its renderer still exist when the picture arrives.
 */
using UnityEngine;

/// <summary>
/// Facebookユーザーのプロフィール画像を表示する
/// </summary>
public class EX2D_FacebookPhoto : MonoBehaviour
{
	public string uid;

	public void Refresh(string uid)
	{
		this.uid = uid;
		Singleton<FacebookService>.GetInstance().GetPicture(uid, (Texture2D texture) =>
		{
			if (this != null && renderer != null) renderer.material.mainTexture = texture;
		});
	}
}
