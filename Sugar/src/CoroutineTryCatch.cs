/*
 * Wraps a coroutine so Unity can drive it while its exception or result is captured: run
 * InternalRoutine as a coroutine, wait for it, then call GetValue, which rethrows the stored
 * exception or returns the captured value.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Sugar
{
public class CoroutineTryCatch<T>
{
    private T returnVal;
    private Exception  e;
    public Coroutine CoCoroutine;

    public T GetValue() {
        if (e != null) {
            throw e;
        }

        return returnVal;
    }

    public IEnumerator InternalRoutine (IEnumerator coroutine) {
        while(true) {
            try {
                if(!coroutine.MoveNext()) {
                    yield break;
                }
            } catch(Exception e) {
                Application.LogException (e);
                this.e = e;
                yield break;
            }

            object current = coroutine.Current;
            // Only an exact match on T counts; a subclass of T is passed through.
            if(current != null && current.GetType () == typeof (T)) {
                returnVal = (T)current;
                yield break;
            } else {
                yield return coroutine.Current;
            }
        }

    }
}
}
