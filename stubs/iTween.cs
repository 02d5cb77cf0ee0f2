// Stand-in for the iTween plug-in: MoveTo and RotateTo move an object's position or rotation to x, y,
// z over time seconds with the easeOutSine ease, a frame at a time, then send onComplete by name to
// onCompleteTarget.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutSine,
    }

    Hashtable args;
    bool rotate, local;
    float elapsed;
    Vector3 from, to;

    public static Hashtable Hash (params object[] args)
    {
        Hashtable hash = new Hashtable ();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo (GameObject target, Hashtable args)
    {
        Add (target, args, false);
    }

    public static void RotateTo (GameObject target, Hashtable args)
    {
        Add (target, args, true);
    }

    static void Add (GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween> ();
        Transform t = target.transform;
        tween.args = args;
        tween.rotate = rotate;
        tween.local = args.ContainsKey ("islocal") && (bool)args["islocal"];
        tween.from = rotate ? (tween.local ? t.localEulerAngles : t.eulerAngles) : (tween.local ? t.localPosition : t.position);
        // x, y, z and time must all be given as floats here. iTween lets an axis be left out,
        // defaults time to one second and reads an easetype key, which this stub ignores.
        tween.to = new Vector3 ((float)args["x"], (float)args["y"], (float)args["z"]);
    }

    void Update ()
    {
        elapsed += Time.deltaTime;
        float done = Math.Min (1.0f, elapsed / (float)args["time"]);
        float eased = (float)Math.Sin (done * Math.PI / 2);
        if (rotate) {
            Quaternion q = Quaternion.Lerp (Quaternion.Euler (from), Quaternion.Euler (to), eased);
            if (local) transform.localRotation = q;
            else transform.rotation = q;
        }
        else if (local) transform.localPosition = from + (to - from) * eased;
        else transform.position = from + (to - from) * eased;
        if (done < 1.0f) return;
        Destroy (this);
        if (args.ContainsKey ("onComplete"))
            FrameLoop.SendMessage ((GameObject)args["onCompleteTarget"], (string)args["onComplete"]);
    }
}
