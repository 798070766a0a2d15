using UnityEngine;

/// <summary>
/// Sits on each wheel node of a car; CarFectory.RoateWheels hands it the wheel, which it turns about
/// its axle by GameData.CarWheelSpeed degrees a second.
/// </summary>
public class WheelRotateAround : MonoBehaviour
{
	public Transform wheel;

	void Update()
	{
		wheel.localRotation = wheel.localRotation * Quaternion.Euler(GameData.CarWheelSpeed * Time.deltaTime, 0, 0);
	}
}
