/*
 * A pickup that runs the base pickup effects, then calls EatMouse(1).
 */
using UnityEngine;

public class Food : Pickupable
{
    protected override void OnInteract(GameObject character)
    {
        base.OnInteract(character);

        character.GetComponent<CharacterHunger>().EatMouse(1);
    }
}
