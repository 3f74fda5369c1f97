using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part and no more. It builds one level, runs its frames and gives the input
/// that a player would, from the main menu to the next level, printing the state that the game reaches.
/// </summary>
public static class Program
{
    const float Frame = 0.05f;

    public static void Main()
    {
        Level level = new Level();
        level.Play();
        Level.RunFor(0.5f, Frame);
        Console.WriteLine("> Main menu shown: " + level.menu.activeSelf + "; cat control on: " + level.input.enabled);

        Console.WriteLine("> Start clicked");
        level.startButton.GetComponent<Button>().onClick.Invoke();
        Level.RunFor(3, Frame);
        Console.WriteLine("> In play: " + level.gameMaster.isInGamePlay() + "; main menu shown: " + level.menu.activeSelf
            + "; HUD: " + level.HudState());

        Console.WriteLine("> Walking forward");
        Input.SetAxis("Vertical", 1);
        int eaten = 0;
        for (float t = 0; t < 10 && !level.winText.activeSelf; t += Frame)
        {
            Engine.RunFrame(Frame);
            int now = SmallMouseManager.instance.numberAllTheMices - SmallMouseManager.instance.numberCurrentMices;
            if (now != eaten)
            {
                eaten = now;
                Engine.RunFrame(Frame);
                Console.WriteLine("> Mice eaten: " + eaten + "; cat at " + level.cat.transform.position + "; HUD: " + level.HudState());
            }
        }
        Console.WriteLine("> Won: " + level.winText.activeSelf + "; cat control on: " + level.input.enabled);

        Level.RunFor(5, Frame);
        Console.WriteLine("> Level loaded now: " + Application.loadedLevel);
    }
}
