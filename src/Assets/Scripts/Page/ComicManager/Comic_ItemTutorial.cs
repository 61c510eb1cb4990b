/*
 * Comic whose close step goes straight to ComicClose, with no fade.
 */
using UnityEngine;

public class Comic_ItemTutorial : ComicBase
{
	public override void OnOpened()
	{
		base.OnOpened();
	}

	public override void OnClosed()
	{
		ComicClose();
	}
}
