/*
 * Fits a BoxCollider2D on this object to a Spine weapon attachment at startup. AjustWeaponSize
 * looks up the named slot and region attachment and copies the attachment's size and local offset
 * to the collider; if either lookup fails it logs an error and leaves the collider unchanged.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class SpineWeaponCollider : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public string slotName = "WEAPON";
    public string attachmentName = "WEAPON";
    private BoxCollider2D boxCollider;


    private void OnDrawGizmos()
    {
        if (skeletonAnimation == null)
        {
            return;
        }

        Spine.Skeleton skeleton = skeletonAnimation.Skeleton;
        if (skeleton == null)
        {
            return;
        }

        Gizmos.color = Color.red;
        foreach (Bone bone in skeleton.Bones)
        {
            skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
        }
    }


    public void AjustWeaponSize()
    {
        // The collider is fetched on every call, so AjustWeaponSize can be called again after
        // Start to refit the collider.
        boxCollider = GetComponent<BoxCollider2D>();
        Spine.Skeleton skeleton = skeletonAnimation.Skeleton;

        Spine.Slot weaponSlot = skeleton.FindSlot(slotName);
        if (weaponSlot == null)
        {
            Debug.LogError("Slot not found: " + slotName);
            return;
        }


        Spine.RegionAttachment attachment = skeleton.GetAttachment(slotName, attachmentName) as Spine.RegionAttachment;
        if (attachment == null)
        {
            Debug.LogError("Attachment not found or is not a RegionAttachment: " + attachmentName);
            return;
        }

        // Width and height are swapped: an attachment with Width 20 and Height 80 gives a collider
        // size of (80, 20).
        var width = attachment.Height;
        var height = attachment.Width;
        boxCollider.size = new Vector2(width, height);

        Vector2 colliderOffset = new Vector2(attachment.X, attachment.Y);
        boxCollider.offset = colliderOffset;
    }

    private void Start()
    {
        AjustWeaponSize();
    }
}
