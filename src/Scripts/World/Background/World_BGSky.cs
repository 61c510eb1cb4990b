/*
 * Tiles two copies each of a star and a planet background horizontally. Each LateUpdate, it works
 * out which interval the parent is showing and places the two copies on that interval and the next
 * one, so the pattern repeats without gaps.
 */
using UnityEngine;

public class World_BGSky : MonoBehaviour
{
	const float STAR_INTERVAL = 1000f;
	const float PLANET_INTERVAL = 1800f;

	[SerializeField]
	GameObject m_StarPrefab;
	Transform mStarL;
	Transform mStarR;

	[SerializeField]
	GameObject m_PlanetPrefab;
	Transform mPlanetL;
	Transform mPlanetR;

	// Use this for initialization
	void Start () {

		mStarL = m_StarPrefab.Instantiate(gameObject).transform;
		mStarR = m_StarPrefab.Instantiate(gameObject).transform;
		mStarR.Translate(STAR_INTERVAL, 0, 0, Space.World);

		mPlanetL = m_PlanetPrefab.Instantiate(gameObject).transform;
		mPlanetR = m_PlanetPrefab.Instantiate(gameObject).transform;
		mPlanetR.Translate(PLANET_INTERVAL, 0, 0, Space.World);

		// Gives the new copies the parent's layer.
		gameObject.SetLayerRecursively(gameObject.layer);
	}

	void LateUpdate()
	{
		// Star
		var transform = this.transform;
		// The scrolled distance is divided by the scale and by the interval, then floored. With x
		// = -2500 and scale 1, the stars get offset 2, so L goes to 2000 and R to 3000. The
		// planets get offset 1, so R goes to 1800 and L to 3600.
		var starOffset = Mathf.FloorToInt(-transform.localPosition.x / transform.localScale.x / STAR_INTERVAL);
		// Swapping the roles on odd offsets means the copy that scrolled out of view jumps two
		// intervals ahead while the other copy stays where it is.
		if (starOffset % 2 == 0)
		{
			mStarL.SetLocalX(starOffset * STAR_INTERVAL);
			mStarR.SetLocalX((starOffset + 1) * STAR_INTERVAL);
		}
		else
		{
			mStarR.SetLocalX(starOffset * STAR_INTERVAL);
			mStarL.SetLocalX((starOffset + 1) * STAR_INTERVAL);
		}

		// Planet
		var planetOffset = Mathf.FloorToInt(-transform.localPosition.x / transform.localScale.x / PLANET_INTERVAL);
		if (planetOffset % 2 == 0)
		{
			mPlanetL.SetLocalX(planetOffset * PLANET_INTERVAL);
			mPlanetR.SetLocalX((planetOffset + 1) * PLANET_INTERVAL);
		}
		else
		{
			mPlanetR.SetLocalX(planetOffset * PLANET_INTERVAL);
			mPlanetL.SetLocalX((planetOffset + 1) * PLANET_INTERVAL);
		}

	}
}
