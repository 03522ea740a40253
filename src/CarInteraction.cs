/*
 * Switches a car between two body variants, cycles a shared paint color and toggles hotspots, all
 * driven by one-finger gestures. Setup_Car stores the first three children of the car transform in
 * static fields, so every instance shares them, and ToggleCar and ToggleHotspots need it to have
 * run first. Update tracks each one-finger touch from first contact to release. A long enough
 * horizontal swipe toggles the body; anything else counts as a tap that raycasts on the chosen
 * layer and sends OnRaycast to whatever it hits.
 */
using UnityEngine;

/// <summary>
/// Handle the vehicle to:
/// toggle Car options
/// </summary>
public class CarInteraction : MonoBehaviour
{
	public static GameObject sport,sedan;
	
	public Material sportMaterial,sedanMaterial;
	private bool _isSport;
	public Color[] colorSwatches;
	private int _currentColor;
	
	private float touchTimer;
	private float deltaPosition_x;
	private Vector2 positionMemory;
	public static GameObject hotspots;
	
	public LayerMask layer;
	
	[HideInInspector]public static GameObject _carModel;
	bool screenTouched=false;
	
	public static void Setup_Car(Transform _car)
	{
		sedan = _car.GetChild(0).gameObject;
		sport = _car.GetChild(1).gameObject;
		
		hotspots = _car.GetChild(2).gameObject;
		
	}
	



	void Start()
	{
		_isSport = true;
		_currentColor = 0;
		// Needs at least one entry in colorSwatches; both materials take the same color.
		SetColor(0);
		
		if(name == "Lorvitra3"){
			Setup_Car(transform);
		}
	}

	// Update is called once per frame
	void Update () {
		
		
		if(Input.touchCount == 1)
		{
			
			if(!screenTouched){
				deltaPosition_x = Input.mousePosition.x;
				screenTouched = true;
			}
			
			positionMemory = Input.mousePosition;

			touchTimer += Time.deltaTime;
			
		}
		else
		{
			if(screenTouched){
				
				// deltaPosition_x is reused to hold horizontal travel, release x minus start x.
				deltaPosition_x = positionMemory.x - deltaPosition_x;
				
				// On a 1080-pixel-wide screen, a touch held longer than 0.075 s that moves more
				// than 72 pixels toggles the body; either direction does the same thing.
				if(touchTimer > .075f)
				{
					if(Mathf.Abs(deltaPosition_x) > Screen.width/15f)
					{
						if(deltaPosition_x < 0)
						{
							ToggleCar();
						}
						else
						{
							ToggleCar();
						}
					}
					else
					{
						Tap();
					}
				}
				else{
					Tap();
				}
				
				screenTouched = false;
				touchTimer = 0.0f;
			}
			
			
		}
	}
	
	private void Tap()
	{
		if( Camera.mainCamera != null )
		{
			Debug.Log("TAPPED");
			RaycastHit hit;
			
			Ray InteractionRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			
			if( Physics.Raycast(InteractionRay,out hit,float.PositiveInfinity, layer.value))
			{
				Debug.Log("AD TOUCH");
						 
				hit.transform.gameObject.SendMessage("OnRaycast",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnRaycast()
	{
		Debug.Log("RAYCASTED");
		NextColor();
	}

	/// <summary>
	/// Show Sport or Sedan
	/// </summary>
	public void ToggleCar()
	{
		Debug.Log("Car Toggled");
		_isSport = !_isSport;
		sport.SetActive(_isSport);
		sedan.SetActive(!_isSport);
	}
	/// <summary>
	/// Change color of the model
	/// </summary>
	public void NextColor()
	{
		// Wraps around, so with three swatches the index runs 0, 1, 2, 0.
		_currentColor = (_currentColor + 1) %colorSwatches.Length;
		SetColor(_currentColor);
	}
	
	void SetColor(int color)
	{
		sportMaterial.color = colorSwatches[color];
		sedanMaterial.color = colorSwatches[color];
	}
	
	public void ToggleHotspots()
	{
		hotspots.SetActive(!hotspots.activeSelf);
	}
	
}
