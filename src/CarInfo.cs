/*
 * Per-car stats and look that a car prefab carries as a component. The same type also serves as
 * the live GameData.carInfo record: Current values and levels are saved and loaded per prefab
 * name, while the max and initial values are copied from the prefab each time.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour {

	public GameObject CarPrefab;
	/// <summary>
	/// Acts as the prefix of every save tag for this car.
	/// </summary>
	public string CarPrefabName;//用来保存汔车的信息

    /*汽车属性*/
	
	public float MaxSpeed = 200 ;
	public float CurrentSpeed = 180 ;
	public float InitSpeed = 180 ;
	public int CurrentSpeedLv = 1 ;
	
	public float T100 = 8.4f ;
	public float CurrentT100 = 10f ;
	public float InitT100 = 10f ;
	public int CurrentT100Lv = 1 ;

	public float Handing = 10  ;
	public float CurrentHanding = 9   ;
	public float InitHanding = 9 ;
	public int CurrentHandingLv = 1 ;
	
	public float Braking = 5 ;
	public float CurrentBraking = 8 ;
	public float InitBraking = 8 ;
	public int CurrentBrakingLv = 1 ;
	
	public float Reduce = 1 ;

	public int CarPay ;//购买时候的海盗豆价格

	public string CarBodyMaterial ;

	public string CarWheel ;

	public bool Lock ;

	public int[] Paint ;

	public int[] Upgrad ;

	public int[] Wheels ;
	
	public Vector3 PaintPos ;

	public Vector3 WheelsPos ;
}
