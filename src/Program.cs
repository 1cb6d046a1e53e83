/*
 * Registers Scene.Build as scene 0, loads it, then runs the engine on standard input.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Program {
    public static void Main() {
        Load();
        Engine.Run(Console.In);
    }

    public static void Load() {
        SceneManager.AddScene(0, Scene.Build);
        SceneManager.LoadScene(0);
    }
}
