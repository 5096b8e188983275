namespace ELLEDEX
{
    /// <summary>
    /// Explicit numbers keep races stable; Defense here is unrelated to the Defense attribute.
    /// </summary>
    public enum RaceType
    {
        Human = 0, // 人类
        Defense = 1, // 防御机器人
        Clone = 2, // 克隆人
        Machine = 3, // 机械
        Spore = 4, // 孢子
        Energy = 5, // 能量体
        AI = 6, // 人工智能
        Psychic = 7, // 超能力者
        Orc = 8, // 兽人
        Crystal = 9 // 水晶人
    }
}
