/*
 * On Awake, gives the skeleton a new skin that holds only a gun attachment, cloned from the
 * template skin's attachment and remapped to draw the assigned sprite with the given material.
 */
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;
using UnityEngine;
namespace ELLEDEX.Scripts.Test
{
	public class SpineTest2 : MonoBehaviour
	{
        public Material sourceMaterial;
        [SpineSkin]
        public string templateSkinName = "0"; // Assumes there is already an existing skin containing a gun attachment.

        [SpineAttachment(true, false, false, "WEAPON", "", "WEAPON", true, false)]
        public string gunKey = "WEAPON"; // The weapon attachment in the templateSkin.

        [Header("Gun")]
        public Sprite gunSprite;
        [SpineSlot(dataField: "")]
        public string gunSlot;

        void Awake()
		{
			Combine();
		}

        void Combine()
        {
            var targetSkeletonAnimation = GetComponent<SkeletonAnimation>();
            var skeleton = targetSkeletonAnimation.Skeleton;
            var skeletonData = skeleton.Data;

            var templateSkin = skeletonData.FindSkin(templateSkinName);
            var combinedSkin = new Skin("my custom skin");

            // The attachment is looked up by slot index and key, so gunKey must match the
            // attachment's name within gunSlot in the template skin.
            int targetSlotIndex = skeleton.FindSlot(gunSlot).Data.Index;
            Attachment gunAttachment = templateSkin.GetAttachment(targetSlotIndex, gunKey).GetRemappedClone(
                gunSprite,
                sourceMaterial,
                premultiplyAlpha: true,
                cloneMeshAsLinked: true
            );

            if (gunAttachment != null) combinedSkin.SetAttachment(targetSlotIndex, gunKey, gunAttachment);

            // The new skin holds nothing but the gun, so the slots are reset to the setup pose to
            // pick up their attachments under the new skin.
            skeleton.SetSkin(combinedSkin);
            skeleton.SetSlotsToSetupPose();
            targetSkeletonAnimation.Update(0f); // Needed for the body attachments to refresh.
        }
    }
}
