// Stand-in for iTween, the tween library that Unity projects carry as source: only what Rotator calls.
// Rotations add as Euler angles, and parts have no parent, so space and islocal change nothing here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { loop }

    Vector3 turn;
    float rate;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Turns by amount full turns about each axis at speed degrees a second, starting over at each end.
    public static void RotateBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.turn = (Vector3)args["amount"] * 360;
        tween.rate = (float)args["speed"] / MathF.Sqrt(Vector3.Dot(tween.turn, tween.turn));
    }

    public static void Stop(GameObject target) => target.components.RemoveAll(c => c is iTween);

    // Moves the rotation toward the Euler angles so as to reach them in time seconds.
    public static void RotateUpdate(GameObject target, Hashtable args)
    {
        var from = target.transform.localEulerAngles;
        float part = Math.Min(1, Time.deltaTime / (float)args["time"]);
        target.transform.localEulerAngles = from + ((Vector3)args["rotation"] - from) * part;
    }

    void Update()
    {
        transform.localEulerAngles += turn * (rate * Time.deltaTime);
    }
}
