using System;
using UnityEngine;

public static class Program
{
    // Hands the two scenes to the host and runs it on the typed commands of standard input.
    public static void Main()
    {
        new Host(SceneBuilder.Scenes).Run(Console.In, "MainMenuScene");
    }
}
