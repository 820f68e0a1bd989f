using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: plays Unity's part for the game. It loads the main menu, runs frames, and takes each line
/// of standard input as a click on the public handler of that name (arguments may follow the name).
/// </summary>
public static class Program
{
    private const float FrameTime = 0.02f;

    public static void Main()
    {
        Host.SceneLoaded += Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Host.Run(1f, FrameTime);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            if (!Click(line))
                Console.WriteLine("No handler named " + line);
            Host.Run(2f, FrameTime);
        }
        Host.Run(12f, FrameTime);
    }

    /// <summary>Calls the first active script's public handler of that name.</summary>
    public static bool Click(string line)
    {
        string[] words = line.Trim().Split(' ');
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo handler = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == words[0] && (m.GetParameters().Length == words.Length - 1 || IsPointerHandler(m)));
            if (handler == null || !script.isActiveAndEnabled)
                continue;
            object[] arguments = handler.GetParameters().Select((p, i) =>
                p.ParameterType == typeof(BaseEventData) ? new PointerEventData(null) : Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
            Console.WriteLine("> " + script.GetType().Name + "." + handler.Name);
            handler.Invoke(script, arguments);
            return true;
        }
        return false;
    }

    /// <summary>A handler the HUD's buttons call through their EventTrigger on a press.</summary>
    private static bool IsPointerHandler(MethodInfo method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        return parameters.Length == 1 && parameters[0].ParameterType == typeof(BaseEventData);
    }
}
