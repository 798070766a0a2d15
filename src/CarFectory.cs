/*
 * Builds and restyles the player's car, and keeps its per-car progress in one ES2 save file under
 * tagged keys. LoadCar publishes this factory, the prefab list and a fresh CarInfo to GameData,
 * then spawns the last chosen prefab. Init then caches the spawned car's body, wheel holders and
 * four wheel meshes by child name. LoadCarInfo copies the saved values for that prefab into
 * GameData.carInfo, and LoadAndChangeCar applies the saved body material and wheel model.
 * GameData.carInfo must exist before any method that reads it, and Init must run before anything
 * that touches CarBody or Wheels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI ;


public class CarFectory : MonoBehaviour {

	public GameObject CarObject ;

	/// <summary>
	/// Prefabs that can be chosen, indexed by the saved car index; LoadCar copies this list into
	/// GameData.CarPrefab.
	/// </summary>
	public List<GameObject> CarPrefab ;

	/// <summary>
	/// Child names that Init looks up in the car hierarchy; every name must match an existing
	/// child, because a failed lookup makes the following .gameObject access throw.
	/// </summary>
	public string CarName = "Car";
	public string CarFrameName = "CarFrame";
	public string CarBodyName = "CarBody";
	public string CarLFWheelName = "LFwheel";
	public string CarRFWheelName = "RFwheel";
	public string CarLBWheelName = "LBwheel";
	public string CarRBWheelName = "RBwheel";
	public string CarWindowName = "CarWindow";
	public string CarDengName = "CarDeng";
	public string CarWheelName = "wheel1";
	/// <summary>
	/// The offset child sits between a front wheel holder and its wheel mesh; the rear holders hold
	/// the mesh directly.
	/// </summary>
	public string CarWheelLFOffset = "offset";
	public string CarWheelRFOffset = "offset";


	private GameObject M_Car;
	private GameObject CarFrame;
	private GameObject CarBody;
	private GameObject CarLFWheel;
	private GameObject CarRFWheel;
	private GameObject CarLBWheel;
	private GameObject CarRBWheel;
	private GameObject CarWindow;
	private GameObject CarDeng;
	private GameObject CarLFWheelOffset;
	private GameObject CarRFWheelOffset;
	/// <summary>
	/// Wheel meshes in the order LF, LB, RF, RB; RoateWheels relies on exactly this order for
	/// indices 0 to 3.
	/// </summary>
	private List<GameObject> Wheels = new  List<GameObject>() ; 

	private int CurrentCarIndex ;


	/// <summary>
	/// Used when a model is picked: it re-reads the saved state for that model before styling it,
	/// whereas GameChangeCar styles the car from whatever GameData.carInfo already holds.
	/// </summary>
	public void SelectModelChangeCar(GameObject car){//选择游戏车型 
		CarObject = car ;
		Init();
		LoadCarInfo() ;
		LoadAndChangeCar();
	}

	public void GameChangeCar(GameObject car){//游戏车型  
		CarObject = car ;
		Init();
		LoadAndChangeCar();
	}

	/// <summary>
	/// i is a step added to the current index, such as +1 or -1; the result must stay within
	/// GameData.CarPrefab. The new index is saved at once, so the choice survives a restart, and a
	/// new instance is returned for the caller to place.
	/// </summary>
	public GameObject SelectCar( int i  ){//装配选车时候改变座位的车

		CurrentCarIndex += i ;

		GameData.CarIndex = CurrentCarIndex  ;

		GameData.carInfo.CarPrefab = GameData.CarPrefab[ CurrentCarIndex ] ;

		CarObject = Instantiate( GameData.CarPrefab[ CurrentCarIndex ] ) as GameObject ;

		ES2.Save(CurrentCarIndex,GameData.CarDataFilePath + "?tag=MainCurrentCar" );

		return CarObject ;
	}



	/// <summary>
	/// Must run before the other methods, since it creates the GameData.carInfo they all read and
	/// write.
	/// </summary>
	public GameObject LoadCar (){//加载自己当前选择车

		GameData.carFectory = this ;

		GameData.CarPrefab = CarPrefab ;

		GameData.carInfo = new CarInfo() ;

		// A missing file gets a saved index of 0; the second check covers a file that exists but
		// has no current-car tag yet. Either way the Load below then returns a valid index, for
		// example 0 on a first launch.
		if( !ES2.Exists(GameData.CarDataFilePath)){
			ES2.Save(0,GameData.CarDataFilePath + "?tag=MainCurrentCar" );
			CurrentCarIndex = 0 ;
		}

		if( !ES2.Exists(GameData.CarDataFilePath + "?tag=MainCurrentCar")){
			ES2.Save(0,GameData.CarDataFilePath + "?tag=MainCurrentCar" );
			CurrentCarIndex = 0 ;
		}

		CurrentCarIndex = ES2.Load<int>( GameData.CarDataFilePath + "?tag=MainCurrentCar" ) ;

		GameData.carInfo.CarPrefab = GameData.CarPrefab[ CurrentCarIndex ] ;

		CarObject = Instantiate( GameData.CarPrefab[ CurrentCarIndex ] ) as GameObject ;

		GameData.CarIndex = CurrentCarIndex  ;

		return CarObject ;

	}


	/// <summary>
	/// A new list is created on each call so that wheels cached from an earlier car are dropped.
	/// The wheels are added as LF, LB, RF, RB.
	/// </summary>
	private void Init(){

		Wheels = new List<GameObject>() ;

		M_Car = CarObject.transform.FindChild( CarName).gameObject ;

		CarFrame = M_Car.transform.FindChild(CarFrameName).gameObject ;

		CarBody = CarFrame.transform.FindChild(CarBodyName).gameObject;

		CarLFWheel = M_Car.transform.FindChild(CarLFWheelName).gameObject ;

		CarLBWheel = M_Car.transform.FindChild(CarLBWheelName).gameObject ;

		CarRFWheel = M_Car.transform.FindChild(CarRFWheelName).gameObject ;

		CarRBWheel = M_Car.transform.FindChild(CarRBWheelName).gameObject ;

		CarWindow = CarFrame.transform.FindChild(CarWindowName).gameObject ;

		CarDeng = CarFrame.transform.FindChild(CarDengName).gameObject ;

		CarLFWheelOffset = CarLFWheel.transform.FindChild(CarWheelLFOffset).gameObject ;

		CarRFWheelOffset = CarRFWheel.transform.FindChild(CarWheelRFOffset).gameObject ;

		GameObject wheel = CarLFWheelOffset.transform.FindChild(CarWheelName).gameObject ;

		Wheels.Add(wheel);

		wheel = CarLBWheel.transform.FindChild(CarWheelName).gameObject ;

		Wheels.Add(wheel);

		wheel = CarRFWheelOffset.transform.FindChild(CarWheelName).gameObject ;

		Wheels.Add(wheel);

		wheel = CarRBWheel.transform.FindChild(CarWheelName).gameObject ;

		Wheels.Add(wheel);
	}

	/// <summary>
	/// Works only after Init has cached CarBody and Wheels for the current CarObject.
	/// </summary>
	public void LoadAndChangeCar(){

		ChangeCarBodyMaterial(GameData.carInfo.CarBodyMaterial);

		ChangeCarWheels(GameData.carInfo.CarWheel);

	}

	public void  LoadCarInfo(){//加载车存储的信息
		
		// Drops the last seven characters of the instance name, such as the "(Clone)" suffix Unity
		// adds to instantiated objects, so a copy named "Car1(Clone)" is stored under "Car1".
		string carPrefabName = CarObject.name.Substring(0, CarObject.name.Length - 7);

		CarInfo info = CarObject.GetComponent<CarInfo>();

		GameData.carInfo.CarPrefabName = carPrefabName ;

		// The bare prefab-name tag marks a car already seen. On the first visit, every field of
		// the prefab's own CarInfo component is written as that car's default save, so the loads
		// below never miss a key.
		if( !ES2.Exists(GameData.CarDataFilePath + "?tag="  + carPrefabName  )){
			
			ES2.Save(true,GameData.CarDataFilePath + "?tag="  + carPrefabName );

			ES2.Save(info.CurrentSpeed, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Speed");
			ES2.Save(info.CurrentT100, GameData.CarDataFilePath + "?tag=" + carPrefabName + "T100");
			ES2.Save(info.CurrentHanding, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Handing");
			ES2.Save(info.CurrentBraking, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Braking");


			ES2.Save(info.CurrentSpeedLv, GameData.CarDataFilePath + "?tag=" + carPrefabName + "SpeedLv");
			ES2.Save(info.CurrentT100Lv, GameData.CarDataFilePath + "?tag=" + carPrefabName + "T100Lv");
			ES2.Save(info.CurrentHandingLv, GameData.CarDataFilePath + "?tag=" + carPrefabName + "HandingLv");
			ES2.Save(info.CurrentBrakingLv, GameData.CarDataFilePath + "?tag=" + carPrefabName + "BrakingLv");


			ES2.Save(info.CarBodyMaterial, GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarBodyMaterial");

			ES2.Save(info.CarWheel, GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarWheel");

			ES2.Save(info.Paint, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Paint");

			ES2.Save(info.Upgrad, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Upgrad");

			ES2.Save(info.Wheels, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Wheels");

			ES2.Save(info.Lock, GameData.CarDataFilePath + "?tag=" + carPrefabName + "Lock" );

			ES2.Save(info.PaintPos, GameData.CarDataFilePath + "?tag=" + carPrefabName + "PaintPos");

			ES2.Save(info.WheelsPos, GameData.CarDataFilePath + "?tag=" + carPrefabName + "WheelsPos");

			ES2.Save(info.CarPay, GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarPay");
		}

		GameData.carInfo.CurrentSpeed =  ES2.Load<float>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Speed") ;
		GameData.carInfo.CurrentT100 = ES2.Load<float>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "T100");
		GameData.carInfo.CurrentHanding = ES2.Load<float>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Handing");
		GameData.carInfo.CurrentBraking = ES2.Load<float>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Braking");

		GameData.carInfo.CurrentSpeedLv = ES2.Load<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "SpeedLv");
		GameData.carInfo.CurrentT100Lv = ES2.Load<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "T100Lv");
		GameData.carInfo.CurrentHandingLv = ES2.Load<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "HandingLv");
		GameData.carInfo.CurrentBrakingLv = ES2.Load<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "BrakingLv");

		GameData.carInfo.CarBodyMaterial = ES2.Load<string>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarBodyMaterial");

		GameData.carInfo.CarWheel = ES2.Load<string>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarWheel");

		GameData.carInfo.Paint = ES2.LoadArray<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Paint");
		
		GameData.carInfo.Upgrad = ES2.LoadArray<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Upgrad");
		
		GameData.carInfo.Wheels = ES2.LoadArray<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Wheels");

		GameData.carInfo.Lock = ES2.Load<bool>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "Lock");

		GameData.carInfo.PaintPos = ES2.Load<Vector3>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "PaintPos");

		GameData.carInfo.WheelsPos = ES2.Load<Vector3>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "WheelsPos");

		GameData.carInfo.CarPay = ES2.Load<int>(GameData.CarDataFilePath + "?tag=" + carPrefabName + "CarPay"); 


		// The maximum and initial figures always come from the prefab's component and are never
		// read from the save, so they follow any change made to the prefab.
		GameData.carInfo.MaxSpeed = info.MaxSpeed;
		GameData.carInfo.T100 = info.T100;
		GameData.carInfo.Handing = info.Handing;
		GameData.carInfo.Braking = info.Braking;
		GameData.carInfo.Reduce = info.Reduce;
		GameData.carInfo.InitBraking = info.InitBraking;
		GameData.carInfo.InitHanding = info.InitHanding;
		GameData.carInfo.InitSpeed = info.InitSpeed ;
		GameData.carInfo.InitT100 = info.InitT100;
	}

	/// <summary>
	/// Loads the named material from Resources/CarMaterial and applies it at once.
	/// </summary>
	public void ChangeCarBodyMaterial(string Material){

		Material mater = Resources.Load("CarMaterial/" + Material) as Material;

		CarBody.renderer.material = mater ;

		// Writes only when the name differs from the one held in carInfo. PaintPos is saved
		// alongside it, so a caller must set carInfo.PaintPos before calling.
		if( GameData.carInfo.CarBodyMaterial != Material){
			
			ES2.Save(Material, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "CarBodyMaterial");
			GameData.carInfo.CarBodyMaterial = Material;

			ES2.Save(GameData.carInfo.PaintPos, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "PaintPos");
		}
	}	

	/// <summary>
	/// Replaces all four wheel meshes with copies of Resources/CarWheel/&lt;Wheel&gt;.
	/// </summary>
	public void ChangeCarWheels(string Wheel){

		for( int i = 0 ; i < 4 ; i++){
			
			GameObject  newWheel = Instantiate( Resources.Load("CarWheel/" + Wheel) , Vector3.zero , Quaternion.identity)as GameObject ; 
			// Each new wheel takes the old wheel's parent and is reset to its local origin and
			// rotation, so it sits exactly where the old mesh was.
			newWheel.transform.parent = Wheels[i].transform.parent ;
			newWheel.transform.localRotation = Quaternion.identity ;
			newWheel.transform.localPosition = Vector3.zero ;

			newWheel.transform.localScale  =  new Vector3(100,100,100) ;

			// The list entry is overwritten after the old object is destroyed, so later calls and
			// RoateWheels see only the new mesh.
			Destroy(Wheels[i]) ;

			Wheels[i] = newWheel ;

		}

		RoateWheels();

		// Saved only when the model changed; WheelsPos is written together with it.
		if( GameData.carInfo.CarWheel != Wheel){
			ES2.Save(Wheel, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "CarWheel");
			GameData.carInfo.CarWheel = Wheel;
			ES2.Save(GameData.carInfo.WheelsPos, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "WheelsPos");

		}

	}

	/// <summary>
	/// Points each holder's WheelRotateAround at its new mesh; index 0 is LF, 1 is LB, 2 is RF and
	/// 3 is RB, matching the order set up in Init.
	/// </summary>
	private void RoateWheels(){

		WheelRotateAround rotator = CarLFWheel.GetComponent<WheelRotateAround>() ;
		rotator.wheel = Wheels[0].transform ;

		rotator = CarLBWheel.GetComponent<WheelRotateAround>() ;
		rotator.wheel = Wheels[1].transform ;

		rotator = CarRFWheel.GetComponent<WheelRotateAround>() ;
		rotator.wheel = Wheels[2].transform ;

		rotator = CarRBWheel.GetComponent<WheelRotateAround>() ;
		rotator.wheel = Wheels[3].transform ;
	}

	/// <summary>
	/// Applies a material for display only: unlike ChangeCarBodyMaterial, it neither saves nor
	/// updates carInfo.
	/// </summary>
	public void  ChangeCarBody(Material mater){

		CarBody.renderer.material = mater ;
	}

	/// <summary>
	/// Writes the four current stats and their levels back under the same tags that LoadCarInfo
	/// reads.
	/// </summary>
	public void SaveCarProperty(){//保存修车升级的信息
		ES2.Save(GameData.carInfo.CurrentSpeed, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Speed");
		ES2.Save(GameData.carInfo.CurrentT100, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "T100");
		ES2.Save(GameData.carInfo.CurrentHanding, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Handing");
		ES2.Save(GameData.carInfo.CurrentBraking, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Braking");

		ES2.Save(GameData.carInfo.CurrentSpeedLv, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "SpeedLv");
		ES2.Save(GameData.carInfo.CurrentT100Lv, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "T100Lv");
		ES2.Save(GameData.carInfo.CurrentHandingLv, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "HandingLv");
		ES2.Save(GameData.carInfo.CurrentBrakingLv, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "BrakingLv");	

	}

	/// <summary>
	/// Saves the three int arrays under the current car's tags.
	/// </summary>
	public void SaveCarColorAndWheels(){//保存给车上颜色

		ES2.Save(GameData.carInfo.Paint , GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Paint");

		ES2.Save(GameData.carInfo.Upgrad, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Upgrad"); 
		
		ES2.Save(GameData.carInfo.Wheels, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Wheels"); 


	}

	public void PayCar(){//保存购买车的信息

		ES2.Save(GameData.carInfo.Lock, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "Lock");
	}

	/// <summary>
	/// Saves both Vector3 positions unconditionally; the two Change methods save them only when the
	/// name changes.
	/// </summary>
	public void SavePos(){

		ES2.Save(GameData.carInfo.PaintPos, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "PaintPos" );

		ES2.Save(GameData.carInfo.WheelsPos, GameData.CarDataFilePath + "?tag=" + GameData.carInfo.CarPrefabName + "WheelsPos" );
	}


}
