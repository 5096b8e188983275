/// <summary>
/// Splatter Enums
/// - Enums used throughout the system
/// - Can be moved into their own scripts if more convenient
/// - Kept here together for convenience
/// </summary>

namespace SplatterSystem
{
    // Bitmap or mesh type settings mode
    public enum SettingsMode
    {
        /// <summary>
        /// Selects whether splatter settings use bitmap or mesh rendering.
        /// </summary>
        Bitmap,
        Mesh
    }

    // Orientation mode
    public enum OrientationMode
    {
        Vertical,
        Horizontal
    }

    // Color mode
    public enum ColorMode
    {
        /// <summary>
        /// List picks from fixed colors; Continuous varies color along a range.
        /// </summary>
        List,
        Continuous
    }

    // Direction mode
    public enum DirectionMode
    {
        /// <summary>
        /// The 2D and 3D modes ignore any given direction; Transform and Vector take it from a
        /// transform or an explicit vector.
        /// </summary>
        AllDirections2D,
        AllDirections3D,
        Transform,
        Vector
    }

    // ParticleMode
    public enum ParticleMode
    {
        Circle,
        Square,
        /// <summary>
        /// The custom modes need a texture or material supplied with them.
        /// </summary>
        CustomTexture,
        CustomMaterial
    }
}
