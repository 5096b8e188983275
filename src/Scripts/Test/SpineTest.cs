/*
 * Builds a Spine atlas region that spans a whole texture, on its own atlas page of the same size,
 * with no rotation and edge clamping on both axes.
 */
using UnityEngine;
namespace ELLEDEX.Scripts.Test
{
    public class SpineTest : MonoBehaviour
    {
        string slot;
        private Material material;
        private Texture2D texture;

        public Spine.Unity.SkeletonAnimation skeletonAnimation; // Assign via inspector

        Spine.AtlasRegion CreateRegion(Texture2D texture)
        {
            Spine.AtlasRegion region = new Spine.AtlasRegion();
            region.width = texture.width;
            region.height = texture.height;
            region.originalWidth = texture.width;
            region.originalHeight = texture.height;
            region.rotate = false;
            // Each call makes a new page, so regions from separate calls never share one, even for
            // the same texture.
            region.page = new Spine.AtlasPage();
            region.page.name = texture.name;
            region.page.width = texture.width;
            region.page.height = texture.height;
            region.page.uWrap = Spine.TextureWrap.ClampToEdge;
            region.page.vWrap = Spine.TextureWrap.ClampToEdge;
            return region;
        }
    }
}
