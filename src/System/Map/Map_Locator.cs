/*
 * Snaps a transform's local position, Euler rotation and scale to whole numbers in LateUpdate,
 * after the frame's other updates, so map elements keep integer values.
 */
using UnityEngine;

public class Map_Locator : MonoBehaviour
{
	void LateUpdate()
	{
		// transformを整数に丸める

		Vector3 pos = transform.localPosition;
		// Position (10.4, -2.5, 0.6) becomes (10, -2, 1). Mathf.RoundToInt sends halves to the
		// even integer.
		roundToInt( ref pos );
		transform.localPosition = pos;

		// Unity reports Euler angles in the range 0 to 360, so 359.6 rounds to 360, which is the
		// same as 0.
		Vector3 rot = transform.localRotation.eulerAngles;
		roundToInt( ref rot );
		transform.localRotation = Quaternion.Euler( rot );

		Vector3 scale = transform.localScale;
		// Scale is rounded too: 0.4 becomes 0 and 1.5 becomes 2.
		roundToInt( ref scale );
		transform.localScale = scale;
	}

	static void roundToInt( ref Vector3 vec )
	{
		vec.x = Mathf.RoundToInt( vec.x );
		vec.y = Mathf.RoundToInt( vec.y );
		vec.z = Mathf.RoundToInt( vec.z );
	}
}
