/*
 * Renders a string as a row of 3D glyph meshes chosen from GUIManager's character table.
 * UpdateText first returns every extra glyph object to a shared pool, then walks the characters,
 * taking objects from the pool or instantiating them and placing each along x by running widths.
 * Right alignment lays the reversed string out leftward. Start registers with GUIManager and
 * renders the initial Text, matching its active state to the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MyGUIText : BaseMonoBehaviour {
    private const float SpaceWidth = 0.4f;
    private const float Spaceing = 0.85f;

    public string Text;
    private readonly List<GameObject> instantiatedCharacters = new List<GameObject>();

    private Transform myTransform;

    private readonly Queue<GameObject> unactiveCharacters = new Queue<GameObject>();

    /// <summary>
    /// Static, so every instance shares the container found by the first Start.
    /// </summary>
    private static GameObject characterContainer;
    public TextAlignment Alignment;

    private void Start() {
        myTransform = transform;
        characterContainer = characterContainer ?? GameObject.Find("CharacterContainer");
        gameObject.SetActive(myTransform.parent.gameObject.activeSelf);
        GUIManager.Instance.AddGuiText(this);
        UpdateText(Text);
    }

    public void UpdateText(string text) {
        Clear();

        Text = text;
        // index accumulates every glyph and space width; prevIndex accumulates spaces and only the
        // glyphs placed on separate objects.
        var prevIndex = 0f;
        var index = 0f;
        var charCollection = text.ToCharArray().ToList();
        if(Alignment == TextAlignment.Right)
            charCollection.Reverse();

        charCollection.ForEach(c => {
            if(c != ' ') {
                GameObject instance;
                var width = 0f;
                // A glyph reached before any width has accumulated draws on this object itself,
                // which stays in place.
                if(index == 0) {
                    instance = gameObject;
                } else {
                    if(unactiveCharacters.Count > 0) {
                        instance = unactiveCharacters.Dequeue();
                        instance.SetActive(true);
                        instance.transform.position = transform.position;
                    } else
                        instance = (GameObject) Instantiate(GUIManager.Instance.characterObject, transform.position, GUIManager.Instance.characterObject.transform.rotation);
                }

                // Takes the first table entry whose string matches the character; an unmatched
                // character gets no mesh assignment and adds no width.
                foreach(var meshChar in GUIManager.Instance.characters.Where(meshChar => c.ToString() == meshChar.character)) {
                    instance.GetComponent<MeshFilter>().mesh = meshChar.mesh;

                    // Get Width
                    for(var i = 0; i < meshChar.mesh.vertices.Length; i++) {
                        // Width is the largest horizontal distance between the first vertex and
                        // any other.
                        var distance = Mathf.Abs(meshChar.mesh.vertices[0].x - meshChar.mesh.vertices[i].x);
                        if(distance > width)
                            width = distance;
                    }
                    index += width;
                    break;
                }
                if(instance != gameObject) {
                    // Example at scale 1: a first glyph of width 1 on this object makes index 1,
                    // leaving prevIndex 0; a second of width 0.5 gets index 1.5, sits (0.75 + 0) ×
                    // 0.85 ≈ 0.64 to the right, and prevIndex becomes 0.5.
                    instance.transform.position = new Vector3(myTransform.position.x + ((Alignment == TextAlignment.Right) ? -(index/2 + prevIndex/2)*(Spaceing*myTransform.localScale.x) : (index/2 + prevIndex/2)*(Spaceing*myTransform.localScale.x)), myTransform.position.y, myTransform.position.z);

                    instantiatedCharacters.Add(instance);

                    // Parented after positioning, with unit local scale, so the glyph inherits
                    // this object's scale.
                    instance.transform.parent = myTransform;
                    instance.transform.localScale = Vector3.one;
                    instance.SetActive(gameObject.activeSelf);


                    prevIndex += width;
                }
            } else {
                // Spaces draw nothing and advance both counters by 0.4.
                index += SpaceWidth;
                prevIndex += SpaceWidth;
            }
        });
    }

    private void Clear() {
        // Objects return to the pool hidden, parented under the shared container; this object's
        // own glyph is blanked until a character takes it again.
        GetComponent<MeshFilter>().mesh = null;
        for(var i = instantiatedCharacters.Count - 1; i >= 0; i--) {
            instantiatedCharacters[i].SetActive(false);
            instantiatedCharacters[i].transform.parent = characterContainer.transform;

            unactiveCharacters.Enqueue(instantiatedCharacters[i]);
        }
        instantiatedCharacters.Clear();
    }
}
