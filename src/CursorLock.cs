/*
 * Reapplies its lock mode and visibility to the cursor every frame.
 */
using UnityEngine;

public class CursorLock : MonoBehaviour 
{
	public CursorLockMode lockMode;
	public bool visibility = false;

	void Update () 
	{
		Cursor.lockState = lockMode;
		Cursor.visible = visibility;
	}
}
