/*
 * Holds a touch's position, whether its swipe finished, and its start time.
 */
using UnityEngine;

public class TouchInfo{
	public Vector2 touchPosition;
	public bool swipeComplete = false;
	public float timeSwipeStarted = 0f;
}
