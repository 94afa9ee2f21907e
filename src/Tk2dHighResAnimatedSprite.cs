using UnityEngine;

public class Tk2dHighResAnimatedSprite : MonoBehaviour
{
    public string highResAnimationName = string.Empty;

    private void Start()
    {
        // Swaps the animation library once, only on a new device and when a name is set.
        if (DeviceTypes.GetDeviceNew() && this.highResAnimationName != string.Empty)
        {
            string animationPath = "Animations/" + this.highResAnimationName;
            base.GetComponent<tk2dAnimatedSprite>().anim = (tk2dSpriteAnimation)Resources.Load(animationPath, typeof(tk2dSpriteAnimation));
        }
    }

    private void Update()
    {
    }
}
