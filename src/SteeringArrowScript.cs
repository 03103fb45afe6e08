/*
 * An on-screen steering arrow that feeds InputManager while pressed and changes size. Down is a
 * coroutine that, each frame until Up is called, increments this side's input and grows the arrow;
 * Up stops it and reports the release. When not pressed, Update shrinks the arrow to its standard
 * size, and outside Playing it hides the sprite and disables the first child's collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SteeringArrowScript : MonoBehaviour {
    public const float GrowSpeed = 6f;
    public const float ShrinkSpeed = 6f;

    public float MaxSize;
    public float StandardSize;
    public bool isLeft;

    private float maxSizeValue;
    private float minSizeValue;

    private bool inputActive;

    private Transform myTransform;
    private UI2DSprite ui2DSprite;

    // Use this for initialization
    void Awake() {
        myTransform = transform;
        // Limits scale the starting x scale; example: scale 2 with MaxSize 1.5 and StandardSize 1
        // gives 3 and 2.
        maxSizeValue = myTransform.localScale.x*MaxSize;
        minSizeValue = myTransform.localScale.x*StandardSize;
        ui2DSprite = gameObject.GetComponent<UI2DSprite>();
    }

    // Update is called once per frame
    void Update() {
        if(!inputActive) {
            Shrink();
        }

        ui2DSprite.enabled = GameManager.Instance.CurrentGameState == GameState.Playing;
        transform.GetChild(0).collider.enabled = (GameManager.Instance.CurrentGameState == GameState.Playing);

    }

    public void Grow() {
        if(myTransform.localScale.x < maxSizeValue) {
            // Grows 6 units per second on every axis, then snaps to the limit on the frame after x
            // passes it.
            myTransform.localScale += Vector3.one*GrowSpeed*Time.deltaTime;
        } else {
            myTransform.localScale = new Vector3(maxSizeValue, maxSizeValue, maxSizeValue);
        }
    }

    public void Shrink() {
        if(myTransform.localScale.x > minSizeValue) {
            myTransform.localScale -= Vector3.one*ShrinkSpeed*Time.deltaTime;
        } else {
            Reset();
        }
    }

    public void Reset() {
        myTransform.localScale = new Vector3(minSizeValue, minSizeValue, minSizeValue);
    }

    public IEnumerator Down() {
        inputActive = true;
        while(inputActive) {
            if(!isLeft) {
                InputManager.Instance.IncrementInput(InputType.RightInput);
            } else {
                InputManager.Instance.IncrementInput(InputType.LeftInput);
            }
            Grow();
            yield return null;
        }
    }

    public void Up() {
        inputActive = false;
        if(!isLeft) {
            InputManager.Instance.ResetInput(InputType.RightInput);
        } else {
            InputManager.Instance.ResetInput(InputType.LeftInput);
        }
    }
}
