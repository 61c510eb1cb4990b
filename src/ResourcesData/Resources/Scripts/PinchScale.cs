/*
 * Scales a target transform with a two-finger pinch, anchored at the point under the fingers'
 * midpoint. Update runs a two-state machine. In UP, it waits for two touches whose midpoint
 * raycast hits a collider under this object, and stores that hit in target-local space. In PINCH,
 * it rescales by the ratio of finger distances from frame to frame, and may overshoot the limits
 * by 20%. After release, the scale eases back into range, and mUpdated stops the logic from
 * running twice in one frame until LateUpdate clears it.
 */
using UnityEngine;

public class PinchScale : MonoBehaviour
{
	public Camera Camera;

	[SerializeField] private float m_MinScale = 1.0f;
	[SerializeField] private float m_MaxScale = 3.0f;
	[SerializeField] private float m_Scale = 1.0f;

	[SerializeField] private float m_Factor = 1.0f;

	[SerializeField] private Transform m_ScaleTarget;

	private Vector3 mDefaultScale = Vector3.one;

	public enum PinchStatus
	{
		NONE = 0,
		UP = 1,
		PINCH = 2,
	}

	private PinchStatus mPinchStatus = PinchStatus.UP;
	private PinchStatus mPinchStatusNext;

	private Vector3 mCenter = Vector3.zero;
	private float mPinchLength;

	private bool mUpdated;

	[SerializeField] private Transform m_Markar;

	private void Awake()
	{
		if (this.m_ScaleTarget != null)
		{
			mDefaultScale = this.m_ScaleTarget.localScale;
			scaleTarget (m_Scale);
		}
	}

	private void OnEnable()
	{
		this.mPinchStatus = PinchStatus.UP;
		this.mPinchStatusNext = PinchStatus.NONE;

		this.mUpdated = false;
	}

	public void LateUpdate()
	{
		this.mUpdated = false;
	}

	public bool IsUpdated { get { return mUpdated; } }

	public PinchStatus Status { get { return mPinchStatus; } }

	public void Update()
	{
		if (this.mUpdated)
		{ return; }
		this.mUpdated = true;

		if (this.m_ScaleTarget == null || this.Camera == null)
		{ return; }

		switch (this.mPinchStatus)
		{
		case PinchStatus.UP:

			if (Input.touchCount > 1)
			{
				var touch = Input.GetTouch(0);
				var touch2 = Input.GetTouch(1);

				var center = (touch.position + touch2.position) * 0.5f;
				var length = Vector2.Distance(touch.position, touch2.position);

				if (this.getHitPoint(center, this.m_ScaleTarget, out this.mCenter))
				{
					// The anchor takes the target's own local z, so only x and y come from the
					// hit.
					this.mCenter.z = m_ScaleTarget.localPosition.z;
					this.mPinchLength = length * this.m_Factor;
					this.mPinchStatusNext = PinchStatus.PINCH;
					
					if(m_Markar != null)
					{
						m_Markar.localPosition = mCenter;
					}
				}
			}

			break;
		case PinchStatus.PINCH:

			if (Input.touchCount < 2)
			{
				this.mPinchStatusNext = PinchStatus.UP;
			}

			break;
		}

		// Applies any queued transition; the loop ends after one pass because it clears the queue.
		while (this.mPinchStatusNext != PinchStatus.NONE)
		{
			this.mPinchStatus = this.mPinchStatusNext;
			this.mPinchStatusNext = PinchStatus.NONE;
		}

		switch (this.mPinchStatus)
		{
		case PinchStatus.UP:
			// 画面をはなしたら 生存範囲内まで瞬間的に戻るのではなく 滑らかに戻るように
			if (this.m_Scale > this.m_MaxScale)
			{
				// The lerp factor is about 0.167 at 60 fps, so a scale of 3.6 with a max of 3
				// becomes 3.5 in one frame.
				this.scaleTarget(Mathf.Lerp(this.m_Scale, this.m_MaxScale, Time.deltaTime * 10.0f));
			}
			else if (this.m_Scale < this.m_MinScale)
			{
				this.scaleTarget(Mathf.Lerp(this.m_Scale, this.m_MinScale, Time.deltaTime * 10.0f));
			}
			break;

		case PinchStatus.PINCH:
			var touch = Input.GetTouch(0);
			var touch2 = Input.GetTouch(1);
			var length = Vector2.Distance(touch.position, touch2.position) * this.m_Factor;
			// Fingers moving from 100 to 110 px give a ratio of 1.1, so a scale of 2 becomes 2.2.
			var deltaLength = length / this.mPinchLength;
			var min = Mathf.Max(this.m_MinScale * 0.8f, 0.0f);
			var max = this.m_MaxScale * 1.2f;
			this.scaleTarget(Mathf.Clamp(this.m_Scale * deltaLength, min, max));

			// The baseline is reset every frame, so each ratio is incremental rather than measured
			// from the start of the pinch.
			this.mPinchLength = length;

			break;
		}
	}

	private void scaleTarget(float scale)
	{
		this.m_ScaleTarget.localScale = this.mDefaultScale * scale;
		// Shifts the target by the scale change times the anchor in default-scale units, so the
		// pinched point stays near its place on screen.
		this.m_ScaleTarget.Translate(-(scale - this.m_Scale) * Vector3.Scale(this.mCenter, mDefaultScale));
		this.m_Scale = scale;
	}

	public void ExternalScaleTarget(float scale)
	{
		// Outside calls are clamped to the strict range, with no 20% overshoot.
		this.scaleTarget (Mathf.Clamp (scale, this.m_MinScale, this.m_MaxScale));
	}

	private bool getHitPoint(Vector3 screenPoint, Transform root, out Vector3 hitPoint)
	{
		Ray ray = this.Camera.ScreenPointToRay(screenPoint);

		RaycastHit hit;
		// Only this object's layer is tested, and the hit must lie under this transform.
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << this.gameObject.layer))
		{
			if (hit.transform.IsChildOf(this.transform))
			{
				hitPoint = hit.point;
				if (root != null)
				{
					hitPoint = root.InverseTransformPoint(hit.point);
				}
				return true;
			}
		}

		hitPoint = Vector3.zero;
		return false;
	}

	public override string ToString()
	{
		return ("Scale: " + m_Scale).Bold().Color(0xFFFFFFu);
	}
}
