/*
 * Plays a frame-by-frame animation by picking one entry of Sprites from elapsed time and frame
 * rate and handing it to the UI2DSprite on the same object. Update can first wait an initial
 * delay. It can also pause for a random time on certain frames. On a run-once animation it stops
 * after the last sprite, optionally hiding the renderer or deactivating the object. Restart
 * rewinds playback and SetFrame shows a chosen sprite directly.
 */
using UnityEngine;

public class ANimationSprite : MonoBehaviour
{
    public Sprite[] Sprites;
    public bool TurnRendereOff = false;
    public bool DeactivateGameObject = false;
    public bool RunOnce = false;
    public bool RandomTime = false;
    public int FramesPerSecond = 0;
    public float MinTime;
    public float MaxTime;
    public bool IsActivated = true;
    /// <summary>
    /// Seconds to wait after activation or Restart before frames advance, counted up in
    /// currentWaitTime with game time.
    /// </summary>
    public float WaitTImeBeforeAnim;

    int index;
    int lastIndex;
    float time;
    float waitTime;
    float currentWaitTime;
    Vector2 size;
    Vector2 offset;

    public void Start()
    {
        offset = new Vector2(0 * size.x, 1 - size.y - 0 * size.y);
    }

    // Update is called once per frame
    public void Update()
    {
        if (!IsActivated)
        {
            return;
        }

        if(WaitTImeBeforeAnim > currentWaitTime){
            currentWaitTime += Time.deltaTime;
            return;
        }

        if (RandomTime)
        {
            // lastIndex only moves when NextFrameByRandomTime hits a listed frame, so a pause is
            // scheduled once per arrival at such a frame; both start at 0, so the very first frame
            // never pauses.
            if (lastIndex != index)
            {
                NextFrameByRandomTime();
            }

            // Returning here also skips the time increment, so after a pause playback resumes on
            // the same frame instead of jumping ahead.
            if (waitTime > Time.time)
                return;
        }

        time += Time.deltaTime;
        // At 10 frames per second and time 0.35, index is 3; with 8 sprites a run-once animation
        // ends once time reaches 0.8.
        index = (int)(time * FramesPerSecond);

        if (RunOnce && index > Sprites.Length - 1)
        {
            IsActivated = false;
            if (DeactivateGameObject)
            {
                gameObject.SetActive(false);
            }
            else
            {
                if (TurnRendereOff)
                    renderer.enabled = false;
            }
            return;
        }

        // Looping case: index 10 with 8 sprites shows sprite 2.
        index = index % Sprites.Length;
        GetComponent<UI2DSprite>().nextSprite = Sprites[index];
    }

    public void Restart()
    {
        time = 0;
        IsActivated = true;
        index = 0;

        currentWaitTime = 0;
        // Shows the first sprite at once rather than waiting for the delay to pass.
        GetComponent<UI2DSprite>().nextSprite = Sprites[index];
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;

        time = 0;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;

        time = 0;
        RunOnce = runOnce;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce, bool showNow)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;

        time = 0;
        RunOnce = runOnce;
        renderer.enabled = showNow;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce, bool showNow, bool deactivateGameObject)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;

        time = 0;
        RunOnce = runOnce;
        renderer.enabled = showNow;
        DeactivateGameObject = deactivateGameObject;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce, bool showNow, bool deactivateGameObject, bool randomTime)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;

        time = 0;
        RunOnce = runOnce;
        renderer.enabled = showNow;
        DeactivateGameObject = deactivateGameObject;
        RandomTime = randomTime;
    }

    public void NextFrameByRandomTime()
    {
        switch (index % Sprites.Length)
        {
            case 0:
            case 1:
            case 5:
            case 8:
            case 11:
            case 13:
            case 17:
            case 20:
            case 23:
            case 26:
            case 34:
            case 37:
            case 29:
                waitTime = Random.Range(MinTime, MaxTime) + Time.time;
                lastIndex = index;
                break;
        }
    }

    public void SetFrame(int index)
    {
        // The parameter shadows the index field, so the frame Update tracks is unchanged and
        // running playback replaces this sprite on its next tick.
        index %= Sprites.Length;
        GetComponent<UI2DSprite>().nextSprite = Sprites[index];
    }
}
