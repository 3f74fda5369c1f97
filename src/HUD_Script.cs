using UnityEngine;
using UnityEngine.UI;

public class HUD_Script : MonoBehaviour
{
	#region Declare Variables

	/// <summary>
	/// This is the count taken at ShowUI, not the number of mice currently alive.
	/// </summary>
	public int getTotalNumOfMice(){ return noOfMice; }

	[Header("All UI Components")]
	[Tooltip("UI Bar Background")] 			public GameObject 	UI_Background;
	[Tooltip("UI Hunger - Full")] 			public GameObject 	UI_Hunger_Full;
	[Tooltip("UI Hunger - Content")]		public GameObject 	UI_Hunger_Content;
	[Tooltip("UI Hunger - Normal")] 		public GameObject 	UI_Hunger_Normal;
	[Tooltip("UI Hunger - Hungry")] 		public GameObject 	UI_Hunger_Hungry;
	[Tooltip("UI Hunger - Starving")] 		public GameObject 	UI_Hunger_Starving;
	[Tooltip("Eaten mice icons (Must be placed at the correct position first.)")]										
											public GameObject[]	UI_mouseEatenIcon;
	[Tooltip("Uneaten mice icons (Must be placed at the correct position first.)")]
											public GameObject[] UI_mouseUneatenIcon;
	
	[Header("Fading settings")]
	[Tooltip("How long (seconds) the HUD appears for before fading out.")]
	public float appearanceDuration;
	/// <summary>
	/// Alpha lost per second once the timer runs out; with 0.5 a full HUD fades out in 2 seconds.
	/// </summary>
	public float deltaAlpha;

	int noOfMice; //Current number of mice that we have

	GameObject currentFace = null; //Pointer to the current face
	GameObject targetFace = null;
	/// <summary>
	/// While above zero the HUD stays fully visible.
	/// </summary>
	float appearanceTimer;

	#endregion Declare Variables

	protected void Start()
    {
		//Default disable all the components (cat's face icons)
		UI_Background.SetActive (false);
		UI_Hunger_Full.SetActive (false);
		UI_Hunger_Content.SetActive (false);
		UI_Hunger_Normal.SetActive (false);
		UI_Hunger_Hungry.SetActive (false);
		UI_Hunger_Starving.SetActive (false);

        currentFace = null;
        targetFace = null;

        //Same mice UI
        foreach (GameObject mouseEaten in UI_mouseEatenIcon) {
			mouseEaten.SetActive (false);
		}
		foreach (GameObject mouseUneaten in UI_mouseUneatenIcon) {
			mouseUneaten.SetActive (false);
		}
		
	}
	
	protected void Update () 
	{
        //Process all the icons
        if (currentFace != targetFace)
        {
            // currentFace is set in ShowUI, so a face change before ShowUI would have no current
            // face to hide.
            currentFace.SetActive(false);
            currentFace = targetFace;
            currentFace.SetActive(true);
        }

        //Fading out for HUD
        if (this.appearanceTimer > 0) {
			this.appearanceTimer -= Time.deltaTime;
		} else {
			// The CanvasGroup is looked up every frame while fading.
			CanvasGroup cg = GetComponent<CanvasGroup>();
			cg.alpha = Mathf.MoveTowards(cg.alpha, 0, deltaAlpha * Time.deltaTime);
		}
	}

	// MARK: - Public Methods
	public void ShowUI() { 
		UI_Background.SetActive (true); //Displaying HUD's background panel, bars and text

		// The display always starts on the starving face.
		currentFace = targetFace = UI_Hunger_Starving; currentFace.SetActive (true);

		//Display the number of mice UI, all normally showing.
		noOfMice = SmallMouseManager.instance.numberAllTheMices;
		// The icon arrays must hold at least as many entries as there are mice at start.
		for (int i = 0; i < noOfMice; i++) {
			UI_mouseUneatenIcon[i].SetActive (true);
		}

        ForceShowUI();
    }

	//Change the cat's hunger level and displaying the right face.
	public void setHungerLevel (int level) {	
		// Any change to hunger brings the HUD back to full alpha and restarts the timer, even for
		// invalid levels.
		ForceShowUI();

		switch (level) {
		case 0 :
			// Levels run from 0 (starving) to 4 (full); any other value keeps the current face.
			targetFace = UI_Hunger_Starving;
			break;
		case 1 :
			targetFace = UI_Hunger_Hungry;
			break;
		case 2 :
			targetFace = UI_Hunger_Normal;
			break;
		case 3 :
			targetFace = UI_Hunger_Content;
			break;
		case 4 :
			targetFace = UI_Hunger_Full;
			break;
		default:
			Debug.LogWarning ("Invalid hunger level.");
			break;
		}
	}
	
	//Force HUD to appear
	void ForceShowUI () {
		this.appearanceTimer = appearanceDuration;
		
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 1;
	}

	//Change the display of the mice count
	public void AteMice (int ateMice) {	
		//Change the mice states accordingly.
		for (int i = 0; i < ateMice; i++) {
			UI_mouseUneatenIcon[i].SetActive(false);
			UI_mouseEatenIcon[i].SetActive(true);
		}
		for (int i = ateMice; i < this.getTotalNumOfMice(); i++) {
			UI_mouseUneatenIcon[i].SetActive(true);
			UI_mouseEatenIcon[i].SetActive(false);
		}
	}

}
