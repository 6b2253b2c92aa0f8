/*
 * Base classes for behaviours. ALRORIO caches its transform in Awake. ALRORIOSingleton<T> publishes one
 * instance through I. ALRORIOList<T> keeps static lists of all instances of T and of the enabled ones.
 * Subclasses that override Awake must call base.Awake for these to hold.
 */
using UnityEngine;
using System.Collections.Generic;

public class ALRORIO : MonoBehaviour
{

    [HideInInspector]
    public Transform ThisT;

    protected virtual void Awake ()
    {
        ThisT = transform;
    }
}

public abstract class ALRORIOSingleton<T> : ALRORIO where T : MonoBehaviour
{

    public static T I { get; private set; }

    protected  override void Awake ()
    {
        base.Awake ();
        if (I != null) {
            throw new System.Exception (this + " is instantiating a singleton that has already been declared, of type " + typeof(T));
        }
        // The cast gives null when T isn't the subclass itself, for example class A :
        // ALRORIOSingleton<B>.
        I = this as T;
        if (I == null) {
            throw new System.ArgumentException (GetType () + " generic definition is incorrect! Check " + GetType () + ".cs!");
        }
    }
}


public abstract class ALRORIOList<T> : ALRORIO where T : ALRORIOList<T>
{

    public static List<T> Units { get; private set; }

    public static List<T> ActiveUnits { get; private set; }

    public static int Cnt {
        get{ return Units.Count; }
    }

    protected override void Awake ()
    {
        base.Awake ();
        // Created once per T and shared by all its instances; Units only grows here.
        if (Units == null) {
            Units = new List<T> ();
            ActiveUnits = new List<T> ();
        }
        Units.Add (this as T);
    }

    protected virtual void OnEnable ()
    {
        // OnEnable runs after Awake, so ActiveUnits already exists.
        ActiveUnits.Add (this as T);
    }

    protected virtual void OnDisable ()
    {
        ActiveUnits.Remove (this as T);
    }

}
