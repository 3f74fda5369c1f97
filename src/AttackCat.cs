/*
 * On an attack, takes one eaten mouse off the shared hunger count and asks SmallMouseManager to
 * spawn a mouse.
 */
using UnityEngine;
using RAIN.Entities; 
using RAIN.Core; 
using RAIN.Representation; 

public class AttackCat : SetupableBehaviour
{
	public CharacterHunger hunger;

	public void OnAttack()
	{
		// A count that drops below zero makes CharacterHunger switch the game to LOSE.
		hunger.EatMouse(-1);

        SmallMouseManager.instance.SpawnMouse();
	}

    protected override bool SetupComponent()
    {
        hunger = FindObjectOfType<CharacterHunger>();
        return hunger != null;
    }
}
