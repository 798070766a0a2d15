/*
 * Holds a car's prefab, material and wheel names and its base stats as inspector fields; Start and
 * Update are empty.
 */
using UnityEngine;

public class CarSaveInfo : MonoBehaviour {

	public string CarPrefab ;
	public string CarBodyMaterial ;
	
	public string CarWheel ;
	public float MaxSpeed = 200 ;
	public float T100 = 8.4f ;
	public float Handing = 10  ;
	public float Braking = 5 ;
	public float Reduce = 1 ;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
