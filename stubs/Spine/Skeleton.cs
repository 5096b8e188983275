// Stand-in for the Spine runtime's skeleton model (namespace Spine): bones, slots, skins and region
// attachments that callers read and swap at run time. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class SkeletonData
    {
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<Skin> Skins { get; } = new List<Skin>();
        /// <summary>The skin named "default": where a slot's attachment is looked up when the current skin lacks it.</summary>
        public Skin DefaultSkin => FindSkin("default");
        public SlotData FindSlot(string name) => Slots.Find(s => s.Name == name);
        public Skin FindSkin(string name) => Skins.Find(s => s.Name == name);
    }

    public class SlotData
    {
        public SlotData(int index, string name, string attachmentName)
        {
            Index = index;
            Name = name;
            AttachmentName = string.IsNullOrEmpty(attachmentName) ? null : attachmentName;
        }

        public int Index { get; }
        public string Name { get; }
        /// <summary>The attachment the slot shows in the setup pose.</summary>
        public string AttachmentName { get; }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }
        public SlotData Data { get; }
        public Attachment Attachment { get; set; }
    }

    public class Bone
    {
        public Bone(string name, Bone parent, float x, float y)
        {
            Name = name;
            Parent = parent;
            X = x;
            Y = y;
        }

        public string Name { get; }
        public Bone Parent { get; }
        public float X { get; }
        public float Y { get; }
        public float WorldX { get; private set; }
        public float WorldY { get; private set; }

        internal void UpdateWorld()
        {
            WorldX = (Parent?.WorldX ?? 0f) + X;
            WorldY = (Parent?.WorldY ?? 0f) + Y;
        }
    }

    /// <summary>Attachments keyed by slot index and name.</summary>
    public class Skin
    {
        readonly Dictionary<(int, string), Attachment> m_attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name) { Name = name; }
        public string Name { get; }
        public void SetAttachment(int slotIndex, string name, Attachment attachment) => m_attachments[(slotIndex, name)] = attachment;
        public Attachment GetAttachment(int slotIndex, string name) =>
            m_attachments.TryGetValue((slotIndex, name), out var a) ? a : null;
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
        public AtlasRegion Region { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>Derives the quad's vertices and UVs from Region and size; they feed only drawing, which the stand-in does not do.</summary>
        public void UpdateRegion() { }
    }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public string name;
        public float u, v, u2, v2;
        public int width, height, originalWidth, originalHeight;
        public bool rotate;
    }

    public enum TextureWrap { ClampToEdge }

    public class Skeleton
    {
        public Skeleton(SkeletonData data, List<Bone> bones)
        {
            Data = data;
            Bones = bones;
            Slots = data.Slots.Select(d => new Slot(d)).ToList();
        }

        public SkeletonData Data { get; }
        public List<Bone> Bones { get; }
        public List<Slot> Slots { get; }
        public Skin Skin { get; private set; }

        public Slot FindSlot(string name) => Slots.Find(s => s.Data.Name == name);
        public void SetSkin(Skin skin) => Skin = skin;

        /// <summary>The current skin's attachment, else the default skin's.</summary>
        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            var slot = Data.FindSlot(slotName);
            return slot == null ? null : GetAttachment(slot.Index, attachmentName);
        }

        public Attachment GetAttachment(int slotIndex, string name) =>
            Skin?.GetAttachment(slotIndex, name) ?? Data.DefaultSkin?.GetAttachment(slotIndex, name);

        /// <summary>Each slot shows its setup attachment, resolved through the current skin.</summary>
        public void SetSlotsToSetupPose()
        {
            foreach (var s in Slots)
                s.Attachment = s.Data.AttachmentName == null ? null : GetAttachment(s.Data.Index, s.Data.AttachmentName);
        }

        /// <summary>World positions from the bone chain (bones listed parent first; translation only).</summary>
        public void UpdateWorldTransform()
        {
            foreach (var b in Bones) b.UpdateWorld();
        }
    }

    /// <summary>An animation. Callers only name the type (an alias); none plays one.</summary>
    public class Animation { }

    public class AnimationState
    {
        /// <summary>Poses the skeleton from the tracks' animations. No caller sets a track, so nothing is applied.</summary>
        public bool Apply(Skeleton skeleton) => false;
    }
}
