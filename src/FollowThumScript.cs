/*
 * Keeps an on-screen joystick usable. NewPos pulls the background toward a thumb that is far from
 * it, and ComeBackSmooth eases a separate fake joystick from the background's position back to
 * where it started.
 */
using UnityEngine;

public class FollowThumScript : MonoBehaviour
{
	public RectTransform rectThumb;

	public RectTransform rectBack;

	public RectTransform fakeJoystick;

	private Vector3 savThumb;

	private float maxValue;

	private bool smoothFake;

	private float animationTime;

	private Vector3 savPosFake;

	private void Awake()
	{
		// On a 1080-pixel-wide screen maxValue is about 236, so the background follows once the
		// thumb is more than about 142 pixels away.
		maxValue = Screen.width / 4.57f;
	}

	private void Start()
	{
		savPosFake = fakeJoystick.position;
	}

	private void Update()
	{
		if (smoothFake)
		{
			animationTime += Time.deltaTime;
			fakeJoystick.position = Vector3.Lerp(fakeJoystick.position, savPosFake, animationTime);
			if ((fakeJoystick.position - savPosFake).magnitude < 0.1f)
			{
				smoothFake = false;
			}
		}
	}

	public void NewPos(Vector2 posThum)
	{
		float distance = (rectThumb.position - rectBack.position).magnitude;
		smoothFake = false;
		if (normalizedMe(distance) >= 0.6f)
		{
			savThumb = rectThumb.position;
			rectBack.position = Vector3.Lerp(rectBack.position, rectThumb.position, Time.deltaTime * 1.6f);
			// Restores the thumb's world position in case moving the background shifted it.
			rectThumb.position = savThumb;
		}
	}

	public void ComeBackSmooth()
	{
		smoothFake = true;
		animationTime = 0f;
		fakeJoystick.position = rectBack.position;
	}

	private float normalizedMe(float distance)
	{
		return distance / maxValue;
	}
}
