/*
 * Puts a sprite into a new skin named skinName on the weapon slot at startup and sets that skin on
 * the skeleton. Start creates the skin, AddSpriteToSkin resolves the slot index and stores an
 * attachment built by CreateRegionAttachmentFromSprite, and then the skin is applied and the slots
 * are reset to the setup pose.
 */
using Spine.Unity;
using UnityEngine;

public class SpineWeaponSkinReplacer : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public string slotName = "WEAPON";
    public Sprite newSprite;
    public string skinName = "MELEE 46";

    private void Start()
    {
        if (skeletonAnimation == null || newSprite == null)
        {
            Debug.LogError("SkeletonAnimation or newSprite reference is not set.");
            return;
        }

        Spine.Skeleton skeleton = skeletonAnimation.Skeleton;

        Spine.Skin newSkin = new Spine.Skin(skinName);

        AddSpriteToSkin(newSprite, newSkin, slotName);

 
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();

        Debug.Log("New weapon sprite added to skin '" + skinName + "' and applied to slot '" + slotName + "'.");
    }

    private void AddSpriteToSkin(Sprite sprite, Spine.Skin skin, string slotName)
    {
        Spine.SlotData slotData = skeletonAnimation.Skeleton.Data.FindSlot(slotName);
        int slotIndex = slotData != null ? slotData.Index : -1;
        // On a missing slot only an error is logged; Start still applies the skin, which then
        // holds no attachment.
        if (slotIndex == -1)
        {
            Debug.LogError("Slot not found: " + slotName);
            return;
        }

        Spine.RegionAttachment attachment = CreateRegionAttachmentFromSprite(sprite);

        // The attachment is stored under the skin name, not the slot's setup attachment name, so
        // the setup-pose reset shows it only when those names match.
        skin.SetAttachment(slotIndex, skinName, attachment);
    }

    private Spine.RegionAttachment CreateRegionAttachmentFromSprite(Sprite sprite)
    {
        Spine.RegionAttachment attachment = new Spine.RegionAttachment(sprite.name);
        attachment.Width = sprite.rect.width;
        attachment.Height = sprite.rect.height;

        Spine.AtlasRegion region = new Spine.AtlasRegion();
        region.name = skinName;
        // The renderer draws a page through its material, so the texture goes into one.
        region.page = new Spine.AtlasPage { rendererObject = new Material(Shader.Find("Sprites/Default")) { mainTexture = sprite.texture } };
        // The region spans the full texture (UV 0 to 1) regardless of the sprite rect, so a sprite
        // packed into a larger sheet shows the whole sheet.
        region.u = 0;
        region.v = 0;
        region.u2 = 1;
        region.v2 = 1;


        region.width = (int)sprite.rect.width;
        region.height = (int)sprite.rect.height;
        region.originalWidth = (int)sprite.rect.width;
        region.originalHeight = (int)sprite.rect.height;
        region.rotate = false;

        attachment.Region = region;

        attachment.UpdateRegion();

        return attachment;
    }
}
