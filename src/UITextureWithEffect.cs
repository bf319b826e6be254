using UnityEngine;

/// <summary>
/// Card art texture drawn with a moving gloss: a UITexture that also carries the gloss texture
/// laid over the art of high-rank cards.
/// </summary>
public class UITextureWithEffect : UITexture
{
    public Texture2D glossTexture;
}
