/*
 * Shifts this object 1000 units along local x each time the A key is released.
 */
using UnityEngine;

public class MenuReferencePoint : MonoBehaviour {
    private void Update() {
        if(Input.GetKeyUp(KeyCode.A)) {
            transform.localPosition += new Vector3(1000, 0, 0);
        }
    }
}
