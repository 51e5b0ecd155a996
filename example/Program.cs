// The start: does what Unity does for the first scene ("FirstTitleScene") and no more. It builds
// the scene's objects, steps frames until the open transition ends, prints what the title shows,
// presses start as the title's button does, and prints the scene it arrives in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        if (Environment.GetEnvironmentVariable("ES3_SAVE_DIR") == null)
        {
            ES3.Folder = Path.Combine(Path.GetTempPath(), "game-example-save");
        }
        Host.Boot();
        SceneManager.SetActiveSceneName("FirstTitleScene");
        GameObject title = Host.TitleScene();
        Engine.Step(2);
        while (SceneManagementInterface.IsSceneAnimator())
        {
            Engine.Step();
        }
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (string line in Host.Screen())
        {
            Console.WriteLine("  " + line);
        }
        title.GetComponent<Select_Start_panel>().SetStartGame();
        string scene = SceneManager.GetActiveScene().name;
        for (int i = 0; i < 600 && scene == SceneManager.GetActiveScene().name; i++)
        {
            Engine.Step();
        }
        Console.WriteLine("Start pressed; scene: " + SceneManager.GetActiveScene().name);
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }
}
