/*
 * Swaps the attachment shown in one Spine slot for a sprite at startup, without touching the skin.
 * Start finds the slot, builds a region attachment from the sprite through
 * CreateRegionAttachmentFromSprite, sets it directly on the slot, and then reapplies the animation
 * state and world transform.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class SpineSpriteReplacer : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation; 
    public string slotName; 
    public Sprite newSprite; 

    private void Start()
    {
        if (skeletonAnimation == null || newSprite == null)
        {
            Debug.LogError("SkeletonAnimation or newSprite reference is not set.");
            return;
        }

        var skeleton = skeletonAnimation.Skeleton;
        var slot = skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.LogError("Slot not found: " + slotName);
            return;
        }

        var newAttachment = CreateRegionAttachmentFromSprite(newSprite);
        // Because it is set on the slot and not stored in a skin, a later setup-pose reset or an
        // animation that keys this slot's attachment can replace it.
        slot.Attachment = newAttachment;


        skeletonAnimation.AnimationState.Apply(skeleton);
        skeletonAnimation.Skeleton.UpdateWorldTransform();

        Debug.Log("Slot '" + slotName + "' has been updated with new sprite.");
    }

    private RegionAttachment CreateRegionAttachmentFromSprite(Sprite sprite)
    {
        var page = new AtlasPage
        {
            rendererObject = sprite.texture
        };

        var customMaterial = new UnityEngine.Material(Shader.Find("Sprites/Default"));
        customMaterial.mainTexture = sprite.texture; 
        page.rendererObject = customMaterial; 

        page.name = sprite.texture.name;
        page.width = sprite.texture.width;
        page.height = sprite.texture.height;
        page.uWrap = (TextureWrap)1; 
        page.vWrap = (TextureWrap)1; 

        // Each UV is a rect edge over the texture size; for example, x=32 and width=64 in a
        // 128-wide texture give u=0.25 and u2=0.75. Width and original size match because no trim
        // or rotation is recorded.
        var region = new AtlasRegion
        {
            page = page,
            u = sprite.rect.x / sprite.texture.width,
            v = sprite.rect.y / sprite.texture.height, 
            u2 = (sprite.rect.x + sprite.rect.width) / sprite.texture.width, 
            v2 = (sprite.rect.y + sprite.rect.height) / sprite.texture.height, 
            width = (int)sprite.rect.width, 
            height = (int)sprite.rect.height, 
            originalWidth = (int)sprite.rect.width, 
            originalHeight = (int)sprite.rect.height, 
            rotate = false 
        };

        var attachment = new RegionAttachment(sprite.name)
        {
            Region = region,
            Width = sprite.rect.width, 
            Height = sprite.rect.height 
        };

        attachment.UpdateRegion(); 
        return attachment;
    }
}
