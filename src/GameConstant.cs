/*
 * Holds shared constants, here the scale used for percentage conversion.
 */
namespace ELLEDEX
{
    public class GameConstant
    {
        /// <summary>
        /// 百分比转换
        /// </summary>
        public const long PERCENT_CONVERT = 10000;
    }
}
