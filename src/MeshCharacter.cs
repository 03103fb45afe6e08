using System;
using UnityEngine;

/// <summary>
/// One glyph of the mesh font: the character it draws and its mesh.
/// </summary>
[Serializable]
public class MeshCharacter {
    public string character;
    public Mesh mesh;
}
