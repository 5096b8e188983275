/*
 * Builds a one-attachment skin from a Unity sprite at startup and puts it on a Spine skeleton.
 * Start checks the references and the slot, stores the attachment under attachmentName in the new
 * skin, applies the skin and refreshes the pose. CreateRegionAttachmentFromSprite wraps the
 * sprite's texture in a material-backed atlas page and region so Spine can draw it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class SpineExternalSkinAdder : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation; 
    public string slotName; 
    public string attachmentName; 
    public Sprite newSprite; 

    private void Start()
    {
        if (skeletonAnimation == null || newSprite == null)
        {
            Debug.LogError("SkeletonAnimation or newSprite reference is not set.");
            return;
        }

        var skeleton = skeletonAnimation.Skeleton;
        var newSkin = new Skin("1CustomSkin");
        var newAttachment = CreateRegionAttachmentFromSprite(newSprite);

        var slot = skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.LogError("Slot not found: " + slotName);
            return;
        }

        // The attachment is keyed by slot index and attachmentName, so the slot shows it only
        // where its setup pose or an animation asks for that name.
        newSkin.SetAttachment(slot.Data.Index, attachmentName, newAttachment);
        skeleton.SetSkin(newSkin);

        // Slots are reset to the setup pose before the animation state is reapplied, so their
        // attachments come from the new skin; the world transform is then recomputed from the
        // posed bones.
        skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeleton);
        skeletonAnimation.Skeleton.UpdateWorldTransform();

        Debug.Log("New skin has been added and applied to slot '" + slotName + "'.");
    }

    private RegionAttachment CreateRegionAttachmentFromSprite(Sprite sprite)
    {
        var attachment = new RegionAttachment(sprite.name);
        var page = new AtlasPage
        {
            rendererObject = sprite.texture,
        };

        var customMaterial = new UnityEngine.Material(Shader.Find("Sprites/Default"));
        customMaterial.mainTexture = sprite.texture; 
        page.rendererObject = customMaterial; 

        page.name = sprite.texture.name;
        page.width = sprite.texture.width;
        page.height = sprite.texture.height;
        page.uWrap = (TextureWrap)1; 
        page.vWrap = (TextureWrap)1; 

        // UVs are the sprite rect divided by the texture size: a 128x64 rect at (64,0) in a
        // 256x256 texture gives u=0.25, v=0, u2=0.75, v2=0.25.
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

        attachment.Region = region;
        attachment.Width = sprite.rect.width;
        attachment.Height = sprite.rect.height;

        attachment.UpdateRegion();
        return attachment;
    }
}
