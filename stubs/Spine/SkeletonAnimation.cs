// Stand-in for spine-unity (Spine.Unity, Spine.Unity.AttachmentTools): the SkeletonAnimation component,
// whose skeleton is built from its prefab data, the inspector attributes, and sprite remapping.
// Data shape of a SkeletonAnimation in a prefab (bones parent first; a slot's index is its place in
// the list, its "attachment" the setup-pose one; the skin named "default" is the fallback skin):
//   "bones": [{"name": "root", "parent": "", "x": 0, "y": 0}, {"name": "hand", "parent": "root", "x": 10, "y": 5}],
//   "slots": [{"name": "WEAPON", "attachment": "WEAPON"}],
//   "skins": [{"name": "default", "attachments": [{"slot": "WEAPON", "name": "WEAPON", "x": 0, "y": 12, "width": 40, "height": 200}]}]
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [Serializable] public class BoneEntry { public string name, parent; public float x, y; }
        [Serializable] public class SlotEntry { public string name, attachment; }
        [Serializable] public class SkinEntry { public string name; public List<AttachmentEntry> attachments = new List<AttachmentEntry>(); }
        [Serializable] public class AttachmentEntry { public string slot, name; public float x, y, width, height; }

        public List<BoneEntry> bones = new List<BoneEntry>();
        public List<SlotEntry> slots = new List<SlotEntry>();
        public List<SkinEntry> skins = new List<SkinEntry>();

        Skeleton m_skeleton;
        AnimationState m_state;

        public Skeleton Skeleton => m_skeleton ?? (m_skeleton = Build());
        public AnimationState AnimationState => m_state ?? (m_state = new AnimationState());


        void Update() => Update(Time.deltaTime);

        public void Update(float deltaTime)
        {
            AnimationState.Apply(Skeleton);
            Skeleton.UpdateWorldTransform();
        }

        Skeleton Build()
        {
            var data = new SkeletonData();
            for (var i = 0; i < slots.Count; i++) data.Slots.Add(new SlotData(i, slots[i].name, slots[i].attachment));
            foreach (var s in skins)
            {
                var skin = new Skin(s.name);
                foreach (var a in s.attachments)
                {
                    var slot = data.FindSlot(a.slot) ?? throw new ArgumentException($"{name}: skin '{s.name}' names no slot '{a.slot}'");
                    skin.SetAttachment(slot.Index, a.name, new RegionAttachment(a.name) { X = a.x, Y = a.y, Width = a.width, Height = a.height });
                }
                data.Skins.Add(skin);
            }
            var boneList = new List<Bone>();
            foreach (var b in bones) boneList.Add(new Bone(b.name, boneList.Find(p => p.Name == b.parent), b.x, b.y));
            var skeleton = new Skeleton(data, boneList);
            skeleton.SetSlotsToSetupPose();
            skeleton.UpdateWorldTransform();
            return skeleton;
        }
    }

    // Inspector pickers: decoration only.
    public sealed class SpineSkinAttribute : PropertyAttribute { }
    public sealed class SpineSlotAttribute : PropertyAttribute { public SpineSlotAttribute(string dataField = "") { } }
    public sealed class SpineAttachmentAttribute : PropertyAttribute
    {
        public SpineAttachmentAttribute(bool currentSkinOnly, bool returnAttachmentPath, bool placeholdersOnly, string slotField,
            string dataField, string skinField, bool includeNone, bool fallbackToTextField) { }
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        /// <summary>A copy of a region attachment, at the same place, showing the sprite at its pixel size.
        /// premultiplyAlpha and cloneMeshAsLinked concern drawing and meshes, which the stand-in has not.</summary>
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial,
            bool premultiplyAlpha = true, bool cloneMeshAsLinked = true)
        {
            var source = (RegionAttachment)o;
            var tex = sprite.texture;
            var r = sprite.rect;
            var region = new AtlasRegion
            {
                page = new AtlasPage { name = tex.name, width = tex.width, height = tex.height, rendererObject = sourceMaterial },
                name = sprite.name,
                u = r.x / tex.width,
                v = r.y / tex.height,
                u2 = (r.x + r.width) / tex.width,
                v2 = (r.y + r.height) / tex.height,
                width = (int)r.width,
                height = (int)r.height,
                originalWidth = (int)r.width,
                originalHeight = (int)r.height,
            };
            var clone = new RegionAttachment(source.Name) { Region = region, X = source.X, Y = source.Y, Width = r.width, Height = r.height };
            clone.UpdateRegion();
            return clone;
        }
    }
}
