/*
 * Re-enables every `TapGesture` under `container` after a 0.1-second delay. The coroutine runs on
 * `manager`, so it continues even if this object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableStagePlatform : MonoBehaviour {

    public GameObject container;
    public ProgressMapManager manager;

    public void Enable() {
        

        manager.StartCoroutine(WaitToEnable());

    }

    IEnumerator WaitToEnable() {
        yield return new WaitForSeconds(0.1f);
        // Disabled children are included in the search too, which lets it switch them back on.
        TapGesture[] objects = container.GetComponentsInChildren<TapGesture>();

        foreach(TapGesture obj in objects) {
            obj.enabled = true;

        }
    }
}
