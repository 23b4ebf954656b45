using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The ways a child (or a parent) takes through the game, shared by the race, purchase and popup tests.
public abstract class Journey : Game
{
    static readonly string[] Words = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    // Active objects in the order the host's commands count them (tap NAME N).
    protected static List<GameObject> Active(string name)
    {
        var found = new List<GameObject>();
        foreach (var root in UnityHost.RootObjects().ToArray())
            Walk(root.transform, name, found);
        return found;
    }

    static void Walk(Transform t, string name, List<GameObject> found)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        if (t.name == name)
            found.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            Walk(t.GetChild(i), name, found);
    }

    protected static bool Shown(string name) => Active(name).Count > 0;
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static bool Touchable => EventSystem.current != null;
    protected static string Scene => ScenesManager.instance.currentSceneName;

    protected void ToCarList() => Run("tap Play", "wait 4");

    // With the free car Car_1, from the start screen or the car list.
    protected void ToGarage()
    {
        if (Scene == "Start")
            ToCarList();
        TapCar("Car_1");
    }

    // A free car, or any car after a purchase, goes to the Garage.
    protected void TapCar(string car)
    {
        Run("tap " + car, "wait 4");
        Assert("Garage");
    }

    protected void ToCity()
    {
        ToGarage();
        Run("tap Race", "wait 4", "tap MapPiece", "wait 6");
        Assert("City");
    }

    static void Assert(string scene) => Xunit.Assert.Equal(scene, Scene);

    // The digits the gate asks for, read back from its words (any colour tags stripped).
    protected static int[] GateDigits(string[] words = null)
    {
        var question = Regex.Replace(Text("Question"), "<[^>]*>", "");
        return question.Split(", ").Select(w => Array.IndexOf(words ?? Words, w.Trim())).ToArray();
    }

    protected void PassGate()
    {
        foreach (var digit in GateDigits())
            Run("tap Digit" + digit);
        Run("wait 1");
    }

    protected static GameObject Car => GameObject.FindGameObjectWithTag("Car");

    protected static void NoErrors(string log) =>
        Xunit.Assert.DoesNotContain(log.Split('\n'), l => l.StartsWith("Error:"));
}
