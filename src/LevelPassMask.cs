/*
 * Bit flags with one bit per level, so several passed levels combine in one value.
 */
using System;


namespace ELLEDEX
{
    [Flags]
    public enum LevelPassMask
    {
        NONE = 0,
        LV1_0 = 1 << 0,
        LV1_1 = 1 << 1,
        LV1_2 = 1 << 2,
        LV1_3 = 1 << 3,
        LV1_4 = 1 << 4,
        LV1_5 = 1 << 5,
        /// <summary>
        /// LV1 has six entries starting at LV1_0, so LV2_1 is bit 6 (value 64).
        /// </summary>
        LV2_1 = 1 << 6,
        LV2_2 = 1 << 7,
        LV2_3 = 1 << 8,
        LV2_4 = 1 << 9,
        LV2_5 = 1 << 10,
        LV2_6 = 1 << 11,
        LV3_1 = 1 << 12,
        LV3_2 = 1 << 13,
        LV3_3 = 1 << 14,
        LV3_4 = 1 << 15,
    }

}
