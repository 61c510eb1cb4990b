/*
 * Drags a target transform with a single-finger touch that lands on this object's colliders, then
 * lets it glide after release. Update runs a two-state machine: UP waits for one touch that hits
 * this object and records where it started, and TOUCH follows that finger, moving the target by
 * the change in hit point scaled by m_Factor. A release after recent movement derives a per-frame
 * velocity, which is damped each frame until it falls below m_StopThreshold. mUpdated limits
 * Update to one pass per frame, and LateUpdate clears it.
 */
using UnityEngine;
using System;

public class TouchTranslate : MonoBehaviour
{
	public enum TouchStatus {
		NONE,
		UP,
		TOUCH
	};

	[SerializeField]
	float m_ResistanceFactor = 0.95f;

	[SerializeField]
	float m_StopThreshold = 0.01f;

	[SerializeField]
	float m_DragStartThreshold = 40f;

	[SerializeField]
	Vector3 m_Factor = Vector3.one;

	public Camera Camera;

	[SerializeField]
	Transform m_TranslateTarget;

	TouchStatus mTouchStatus = TouchStatus.UP;
	TouchStatus mTouchStatusNext = TouchStatus.NONE;

	int mTrackingFinger = -1;

	bool mUpdated = false;

	Vector3 mLastTouchPos;
	float mTotalDelta = 0.0f;
	bool mDragStarted = false;
	float mStationaryTime = 0.0f;

	bool mTranslating = false;
	Vector2 mDelta;

	Vector3 mStartPos;
	Vector3 mLastPos;
	float mStartTime;

	public bool IsUpdated { get { return mUpdated; } }
	public TouchStatus Status { get { return mTouchStatus; } }

	public bool DragStarted { get { return mDragStarted; } }

	void OnEnable()
	{
		mTranslating = false;
		mTouchStatus = TouchStatus.UP;
		mTouchStatusNext = TouchStatus.NONE;
		mUpdated = false;
	}

	public void LateUpdate()
	{
		// 更新終わり
		mUpdated = false;
	}

	public void Update()
	{
		// 二重起動抑止
		if (mUpdated)
		{
			return;
		}
		mUpdated = true;


		if (m_TranslateTarget == null || Camera == null)
		{
			return;
		}

		switch (mTouchStatus)
		{
		case TouchStatus.UP:
			var inputting = Input.touchCount == 1;
			if (inputting)
			{
				var pos = (Vector3)Input.GetTouch(0).position;
				var fingerId = Input.GetTouch(0).fingerId;

				Vector3 hitPoint;
				if (getHitPoint(pos, m_TranslateTarget.parent, out hitPoint))
				{
					mStartPos = hitPoint;
					mLastPos = mStartPos;
					mStartTime = Time.time;
					mTranslating = false;

					mLastTouchPos = pos;
					mTrackingFinger = fingerId;

					mTotalDelta = 0.0f;
					mDragStarted = false;
					mStationaryTime = 0.0f;

					mTouchStatusNext = TouchStatus.TOUCH;
				}
			}
			break;

		case TouchStatus.TOUCH:
			var touchEnded = false;
			// Any touch count other than one cancels tracking without starting a glide.
			if (Input.touchCount != 1)
			{
				mTouchStatusNext = TouchStatus.UP;
			}
			else
			{
				var touch = findTouch(Input.touches, mTrackingFinger);
				touchEnded = touch.phase == TouchPhase.Ended;
				var pos = (Vector3)touch.position;
				if (touchEnded)
				{
					Vector3 hitPoint;
					// It counts as a flick only if the finger moved within the last 0.075 s,
					// because mStationaryTime grows while the position holds still.
					if (mStationaryTime < 0.075f && getHitPoint(pos, m_TranslateTarget.parent, out hitPoint))
					{
						// The average velocity is turned into a per-frame step: a 3-unit move over
						// 0.5 s at a deltaTime of 0.02 gives 0.12 per frame. Storing it in a
						// Vector2 drops z.
						mDelta = (hitPoint - mStartPos) / (Time.time - mStartTime) * Time.deltaTime;
						mTranslating = true;
					}
					mTouchStatusNext = TouchStatus.UP;
				}
			}
			break;
		}
		// The pending state is applied once and the loop then exits, so any transition takes
		// effect in the same frame.
		while(mTouchStatusNext != TouchStatus.NONE)
		{
			mTouchStatus = mTouchStatusNext;
			mTouchStatusNext = TouchStatus.NONE;
		}

		Vector3 touchPos;
		if (mTouchStatus != TouchStatus.TOUCH) {
		} else {
			touchPos = findTouch (Input.touches, mTrackingFinger).position;
			if (touchPos != mLastTouchPos) {
				Vector3 hitPoint;
				if (getHitPoint (touchPos, m_TranslateTarget.parent, out hitPoint)) {
					m_TranslateTarget.Translate (Vector3.Scale (hitPoint - mLastPos, m_Factor));
					mLastPos = hitPoint;
				}

				// 移動量記録
				mTotalDelta += (mLastTouchPos - touchPos).magnitude;
				// 一定距離以上なら、移動中と判定
				if (mTotalDelta > m_DragStartThreshold) {
					mDragStarted = true;
				}

				mStationaryTime = 0.0f;

				mLastTouchPos = touchPos;
			} else {

				mStationaryTime += Time.deltaTime;
			}
		}

		if (mTranslating)
		{
			m_TranslateTarget.Translate(Vector3.Scale(mDelta, m_Factor));
			mDelta *= m_ResistanceFactor;
			// With a step of 0.12, a factor of 0.95 and a threshold of 0.01, the glide stops after
			// about 49 frames.
			if (mDelta.sqrMagnitude < m_StopThreshold * m_StopThreshold)
			{
				mTranslating = false;
			}
		}
	}

	bool getHitPoint(Vector3 screenPoint, Transform root, out Vector3 hitPoint)
	{
		var ray = Camera.ScreenPointToRay(screenPoint);
		RaycastHit hit;
		// Only this object's layer is tested, and the hit must be this transform or one of its
		// children.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << gameObject.layer))
		{
			if (hit.transform.IsChildOf(transform))
			{
				hitPoint = hit.point;
				if (root != null)
				{
					// Converting to the parent's local space measures deltas relative to the
					// parent, so the parent's own movement doesn't count as a drag.
					hitPoint = root.InverseTransformPoint(hit.point);
				}
				return true;
			}
		}

		hitPoint = Vector3.zero;
		return false;
	}

	static Touch findTouch(Touch[] touches, int fingerId)
	{
		// If no touch has the finger id, this returns a default Touch.
		return Array.Find(touches, delegate(Touch t)
		{
			return t.fingerId == fingerId;
		});
	}
}
