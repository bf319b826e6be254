// Small replacement of NGUI 2.x's UIAtlas, written from the game's calls; not NGUI's code. An atlas only
// holds its material (no sprites are drawn).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;

    public Material spriteMaterial { get { return material; } set { material = value; } }
}
