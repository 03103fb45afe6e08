/*
 * Animates a sprite sheet laid out as a grid of UvAnimationTileX by UvAnimationTileY tiles by
 * moving the material's texture offset and scale so only one tile shows. Start sizes the window to
 * one tile on the top-left tile. Update turns elapsed time into a frame number, maps it to a
 * column and row, and moves the offset. The NewAnimation overloads swap in another sheet and
 * settings at runtime.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour
{

    public bool IsActivated = true;

    public bool TurnRendereOff = false;
    public int FramesPerSecond;
    public bool DeactivateGameObject = false;
    public int UvAnimationTileX; //Here you can set how many animations are in a row
    public int UvAnimationTileY; //Here you can set how many animations are in a column

    int index;
    public float MinTime;
    public float MaxTime;
    int uIndex;
    int vIndex;
    int lastIndex;
    float time;
    float waitTime;
    public bool RunOnce = false;
    public bool RandomTime = false;
    Vector2 size;
    Vector2 offset;

    public void Start()
    {
        // Each tile spans 1/tiles of UV space, e.g. 0.25 by 0.5 for a 4 by 2 sheet; the 1f keeps
        // the division in floating point.
        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);
        // UV origin is bottom-left, so the top row starts at 1 - size.y.
        offset = new Vector2(0 * size.x, 1 - size.y - 0 * size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

    // Update is called once per frame
    public void Update()
    {
        if (!IsActivated)
        {
            return;
        }

        if (RandomTime)
        {
            if (lastIndex != index)
            {
                NextFrameByRandomTime();
            }

            // Returning before time advances freezes the clock during a random pause, so playback
            // resumes from the paused frame.
            if (waitTime > Time.time)
                return;
        }

        time += Time.deltaTime;
        index = (int)(time * FramesPerSecond);

        // The frame count is columns times rows; when a run-once animation passes the last tile it
        // stops without moving the offset, leaving the previously set tile in place.
        if (RunOnce && index > UvAnimationTileX * UvAnimationTileY - 1)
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

        index = index % (UvAnimationTileX * UvAnimationTileY);

        // Frames read left to right, then top to bottom: in a 4 by 2 sheet frame 5 is column 1,
        // row 1, giving offset (0.25, 0).
        uIndex = index % UvAnimationTileX;
        vIndex = index / UvAnimationTileX;

        offset = new Vector2(uIndex * size.x, 1 - size.y - vIndex * size.y);

        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

    /// <summary>
    /// Needed to resume after a run-once stop, since the NewAnimation overloads leave IsActivated
    /// as it is.
    /// </summary>
    public void Restart()
    {
        time = 0;
        IsActivated = true;
        renderer.enabled = true;
    }

    /// <summary>
    /// Each overload replaces texture, frame rate and grid, recomputes the tile size and rewinds
    /// the clock; longer ones also set playback flags. The new offset appears on the next Update.
    /// </summary>
    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;
        UvAnimationTileX = uvAnimationTileX;
        UvAnimationTileY = uvAnimationTileY;

        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);

        time = 0;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;
        UvAnimationTileX = uvAnimationTileX;
        UvAnimationTileY = uvAnimationTileY;

        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);

        time = 0;
        RunOnce = runOnce;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce, bool showNow)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;
        UvAnimationTileX = uvAnimationTileX;
        UvAnimationTileY = uvAnimationTileY;

        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);

        time = 0;
        RunOnce = runOnce;
        renderer.enabled = showNow;
    }

    public void NewAnimation(Texture2D spriteSheet, int framesPerSecond, int uvAnimationTileX, int uvAnimationTileY,
        bool runOnce, bool showNow, bool deactivateGameObject)
    {
        renderer.material.mainTexture = spriteSheet;
        FramesPerSecond = framesPerSecond;
        UvAnimationTileX = uvAnimationTileX;
        UvAnimationTileY = uvAnimationTileY;

        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);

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
        UvAnimationTileX = uvAnimationTileX;
        UvAnimationTileY = uvAnimationTileY;

        size = new Vector2(1f / UvAnimationTileX, 1f / UvAnimationTileY);

        time = 0;
        RunOnce = runOnce;
        renderer.enabled = showNow;
        DeactivateGameObject = deactivateGameObject;
        RandomTime = randomTime;
    }

    /// <summary>
    /// On any listed frame number, schedules a pause of MinTime to MaxTime seconds from now and
    /// records the frame so the pause is not rescheduled while it lasts.
    /// </summary>
    public void NextFrameByRandomTime()
    {
        switch (index % (UvAnimationTileX * UvAnimationTileY))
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
        // running playback overwrites this tile on its next tick.
        index %= (UvAnimationTileX * UvAnimationTileY);

        uIndex = index % UvAnimationTileX;
        vIndex = index / UvAnimationTileX;

        offset = new Vector2(uIndex * size.x, 1 - size.y - vIndex * size.y);

        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }
}
