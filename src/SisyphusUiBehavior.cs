using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanvaVex;
using System;

public class SisyphusUiBehavior : MonoBehaviour
{
    /// <summary>
    /// Captured in Awake, before any tween moves the object.
    /// </summary>
    Vector2 startingPosition; //guardar la posicion original

    void Awake()
    {
        startingPosition = transform.position;
    }

    protected Vector2 GetStartingPosition()
    {
        Debug.Log(startingPosition.x);
        Debug.Log(startingPosition.y);
        return startingPosition;
    }
    /// <summary>
    /// Runs callback after time seconds. It is a coroutine on this component, so it stops if the
    /// object is deactivated.
    /// </summary>
    protected void WaitAnd(float time, Action callback)
    {//el delay es en segundos
        StartCoroutine(CoroutineWaitAnd(time, callback));
    }

    IEnumerator CoroutineWaitAnd(float time, Action callback) //corrutina principal de esperar tiempo y ejecutar codigo
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
