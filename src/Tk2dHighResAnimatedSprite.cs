using UnityEngine;

public class Tk2dHighResAnimatedSprite : MonoBehaviour
{
    public string highResAnimationName = string.Empty;

    private void Start()
    {
        // Swaps the animation library once, only on a new device and when a name is set.
        if (DeviceTypes.GetDeviceNew() && this.highResAnimationName != string.Empty)
        {
            string text = "Animations/" + this.highResAnimationName;
            tk2dSpriteAnimation anim = (tk2dSpriteAnimation)Resources.Load(text, typeof(tk2dSpriteAnimation));
            base.GetComponent<tk2dAnimatedSprite>().anim = anim;
        }
    }

    private void Update()
    {
    }
}
