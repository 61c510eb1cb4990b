/*
 * Comic that, when closed, blocks input and hands ComicClose to the shared fade-in as its
 * callback.
 */
using UnityEngine;

public class Comic_Opening : ComicBase
{
	public override void OnOpened()
	{
		base.OnOpened();
	}

	public override void OnClosed()
	{
		base.OnClosed();
		ControllerEnabled = false;
		Singleton<CommonFade>.Instance.FadeIn(ComicClose, 0f);
	}
}
