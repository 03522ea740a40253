using UnityEngine;
using System.Collections;

/* THE CONTROLLER OF THE TUTORIAL INTERFACE, HANDLES THE INSTRUCTIONS PASSING MECHANISM */
public class UI_Tutorial_Manager : MonoBehaviour {

	//THE BUTTONS CHECKER TO SHOW CURRENT INSTRUCTION FRAME
	[SerializeField] private UICheckbox[] slider_Counter;
	//SPRITE ARRAY WITH THE INSTRUCTION
	[SerializeField] private GameObject[] _instructionsToSlide;

	[SerializeField] private GameObject _closeButton;

	private int currentInstruction;
	private float touchTimer;
	private float deltaPosition_x;
	private Vector2 positionMemory;

	private bool screenTouched;

	//MOTION EQUATIONS
	private Vector2 _centerPos = new Vector2(0f,		0f);
	private Vector2 _leftPos = new Vector2(-2500f,	0f);
	private Vector2 _rightPos = new Vector2(2500f,	0f);
	
	void Start () {

		//ALREADY DEACTIVATE THE CLOSE BUTTON
		if(!UI_PointCloudManager.has_TutorialBeenDismissed) _closeButton.SetActive(false);

		// Only the first step indicator starts checked.
		foreach(UICheckbox checkbox in slider_Counter) checkbox.isChecked = false;
		slider_Counter[0].isChecked = true;
	}

	/// <summary>
	/// Fades in the PointCloudLogo only on the first dismissal, then destroys this tutorial.
	/// </summary>
	public void Close_Tutorial() {

		if(!UI_PointCloudManager.has_TutorialBeenDismissed) {
			Debug.Log("Searching");
			//SHOW THE POINTCLOUD TUTORIAL IF MET
			GameObject tut = GameObject.Find("PointCloudLogo");
			if(tut != null) {
				Debug.Log("Found");
				TweenAlpha animation = tut.GetComponent<TweenAlpha>();
				animation.enabled = true;
				animation.Play(true);
			}
		}

		UI_PointCloudManager.has_TutorialBeenDismissed = true;
		Destroy(gameObject);
	}
	
	void Update() {

		//STORE ANY INPUT EVENT
		//IF PINCH WE DONT CARE
		if(Input.touchCount > 0) {
			// The start x is taken only on the first touched frame; later frames update the end
			// position.
			if(!screenTouched) deltaPosition_x = Input.GetTouch(0).position.x;
			screenTouched = true;

			positionMemory = Input.GetTouch(0).position;
			touchTimer += Time.deltaTime;
		}
		//ELSE TESTS IF A QUICK SWIPE HAS OCCURED
		else if(screenTouched) {
			deltaPosition_x = positionMemory.x - deltaPosition_x;

			Debug.Log(deltaPosition_x + " - " + touchTimer);

			//IF IT'S A QUICK EVENT
			if(touchTimer > 0.075f && Mathf.Abs(deltaPosition_x)>Screen.width/10f) {
				if(deltaPosition_x < 0f) {
					Switch_Instructions(true);
				} else {
					Switch_Instructions(false);
				}
			}

			screenTouched = false;
			touchTimer = 0f;
		}
	}

	/// <summary>
	/// Steps one slide at a time so each animation and counter update runs, e.g. 1 to 4 runs three
	/// forward switches.
	/// </summary>
	public void Jump_To_Instruction(int instruct) {
		if(instruct == currentInstruction) return;
		bool isForward = instruct-currentInstruction > 0;
		
		int numOfJump = Mathf.Abs(instruct - currentInstruction);
		for(int i=0;i<numOfJump;i++) {
			Switch_Instructions(isForward);
		}
	}
	
	private void Switch_Instructions(bool isForward) {
		//PROTECT AGAINST THE FIRST STEP BACKWARD;
		if(!UI_PointCloudManager.has_TutorialBeenDismissed && currentInstruction == 0 && !isForward) return;
		
		//UP PARALLAX
		if(isForward) {
			MoveSprite_FromTo(_instructionsToSlide[currentInstruction], _centerPos, _leftPos);
		} else {
			MoveSprite_FromTo(_instructionsToSlide[currentInstruction], _centerPos, _rightPos);
		}
		
		slider_Counter[currentInstruction].isChecked = false;
		
		currentInstruction = isForward ? currentInstruction + 1 : currentInstruction - 1;
	
		//PROTECT AGAINST THEN LAST STEP FORWARD
		if(!UI_PointCloudManager.has_TutorialBeenDismissed && currentInstruction == _instructionsToSlide.Length -1) _closeButton.SetActive(true);
		
		//BECAUSE I KNOW HOW FOOKING STUPID IT IS TO USE MODULO
		if(!UI_PointCloudManager.has_TutorialBeenDismissed && currentInstruction == _instructionsToSlide.Length) Close_Tutorial();
		// Wrap in both directions, e.g. -1 becomes Length-1.
		currentInstruction = currentInstruction == _instructionsToSlide.Length ? 0 : currentInstruction;
		currentInstruction = currentInstruction == -1 ? _instructionsToSlide.Length-1 : currentInstruction;
		
		slider_Counter[currentInstruction].isChecked = true;
		
		//PARALLAX DOWN
		if(isForward) {
			MoveSprite_FromTo(_instructionsToSlide[currentInstruction], _rightPos, _centerPos);
		} else {
			MoveSprite_FromTo(_instructionsToSlide[currentInstruction], _leftPos, _centerPos);
		}
	}
	
	#region SLIDE METHODS 
	private void MoveSprite_FromTo(GameObject _s, Vector3 _from, Vector3 _to) {
		Debug.Log("MOVING SPRITE");
		StartCoroutine(IENumerator_MoveSpriteTo(_s, _from, _to));
	}
	
	/// <summary>
	/// Slides over 0.3 s, then snaps to _to so frame timing cannot leave it short.
	/// </summary>
	private IEnumerator IENumerator_MoveSpriteTo(GameObject _s, Vector3 _from, Vector3 _to) {
			float timer = 0f;
			float timeToApply = 0.3f;
			
			while(timer < timeToApply) {
				_s.transform.localPosition = Vector3.Lerp(_from, _to, timer/timeToApply);
				timer += Time.deltaTime;
				yield return null;
			}
			
			_s.transform.localPosition = _to;
	}
	#endregion
}
