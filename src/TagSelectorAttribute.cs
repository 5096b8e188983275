/*
 * Two empty property attributes that only mark serialized fields.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class LayerSelectorAttribute : PropertyAttribute { }
    public class TagSelectorAttribute : PropertyAttribute { }
}
