/*
 * Counts eaten mice against SmallMouseManager's total. Dropping below zero means LOSE and reaching
 * the total means WIN; otherwise it sends the HUD a 0–4 hunger level and the count.
 */
using UnityEngine;
using FullInspector;

public class CharacterHunger : SetupableBehaviour
{
	[HideInInspector]
	public HUD_Script hudScript;

	int miceAte = 0;

	/// <summary>
	/// Gives 0 when there is no manager or no mice, which avoids dividing by zero.
	/// </summary>
	private float hungerPercentage
	{
        get
        {
            if (SmallMouseManager.instance != null && SmallMouseManager.instance.numberAllTheMices > 0)
                return (float)miceAte / SmallMouseManager.instance.numberAllTheMices;
            else
                return 0;
        }
	}

	public void EatMouse(int amount = 1)
	{
		// A negative amount takes mice back, as AttackCat does.
		miceAte += amount;

		if(miceAte < 0)
		{
            GameMaster.instance.ChangeState(EGameState.LOSE);

			return;
		}
		
		// Checked before clamping, so only an exact match wins. After a WIN or LOSE the HUD is not
		// updated.
		if(miceAte == SmallMouseManager.instance.numberAllTheMices)
		{
            GameMaster.instance.ChangeState(EGameState.WIN);

			return;
		}

		miceAte = Mathf.Clamp(miceAte, 0, SmallMouseManager.instance.numberAllTheMices);
	
		UpdateHUD();
	}
	
	void UpdateHUD()
	{
		// Example: 3 of 10 mice gives 0.3, which is level 1; 9 of 10 gives 0.9, which is level 4.
		if(hungerPercentage < 0.2f)
			hudScript.setHungerLevel(0);
		else if(hungerPercentage < 0.4f)
			hudScript.setHungerLevel(1);
		else if(hungerPercentage < 0.6f)
			hudScript.setHungerLevel(2);
		else if(hungerPercentage < 0.9f)
			hudScript.setHungerLevel(3);
		else
			hudScript.setHungerLevel(4);

		hudScript.AteMice(miceAte);
	}

    protected override bool SetupComponent()
    {
        GameObject obj = GameObject.Find("HUD");
        hudScript = obj.GetComponent<HUD_Script>();

        return hudScript != null;
    }
}
